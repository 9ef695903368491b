<?xml version="1.0" encoding="utf-8"?>
<!-- Copies a monograph (or one section) for HTML: references are kept and get the text of their
     entry in the reference list (attribute data) when that list is in the same document. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" omit-xml-declaration="yes"/>

  <xsl:template match="@*|node()">
    <xsl:copy>
      <xsl:apply-templates select="@*|node()"/>
    </xsl:copy>
  </xsl:template>

  <xsl:template match="ref">
    <xsl:variable name="item" select="//mono-ref/ref-item[@ref-num = current()/@ref-num]"/>
    <xsl:copy>
      <xsl:apply-templates select="@*"/>
      <xsl:if test="$item">
        <xsl:attribute name="data">
          <xsl:value-of select="normalize-space($item)"/>
        </xsl:attribute>
      </xsl:if>
    </xsl:copy>
  </xsl:template>
</xsl:stylesheet>
