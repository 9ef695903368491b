<?xml version="1.0" encoding="utf-8"?>
<!-- Copies a monograph (or one section) for plain text: inline markup is dropped, references become "[n]". -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" omit-xml-declaration="yes"/>

  <xsl:template match="@*|node()">
    <xsl:copy>
      <xsl:apply-templates select="@*|node()"/>
    </xsl:copy>
  </xsl:template>

  <xsl:template match="emph">
    <xsl:apply-templates/>
  </xsl:template>

  <xsl:template match="ref">
    <xsl:value-of select="concat('[', @ref-num, ']')"/>
  </xsl:template>
</xsl:stylesheet>
