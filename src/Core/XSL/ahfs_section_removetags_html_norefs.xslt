<?xml version="1.0" encoding="utf-8"?>
<!-- Copies a monograph (or one section) for HTML without references: reference marks and the
     reference list are removed. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" omit-xml-declaration="yes"/>

  <xsl:template match="@*|node()">
    <xsl:copy>
      <xsl:apply-templates select="@*|node()"/>
    </xsl:copy>
  </xsl:template>

  <xsl:template match="ref|mono-ref"/>
</xsl:stylesheet>
