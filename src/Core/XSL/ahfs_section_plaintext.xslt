<?xml version="1.0" encoding="utf-8"?>
<!-- Renders a tag-stripped monograph section (or a notification or disclaimer) as plain text.
     Paragraphs are wrapped at maxwidth characters when maxwidth is above 0; rows of a replaced
     table are written as they are. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="text"/>
  <xsl:param name="maxwidth" select="0"/>

  <xsl:template match="*[@sect-id]|unlbl-use-fn|mono-ref">
    <xsl:value-of select="concat(normalize-space(head), '&#10;')"/>
    <xsl:apply-templates select="*[not(self::head)]"/>
  </xsl:template>

  <xsl:template match="para|ref-item">
    <xsl:variable name="text">
      <xsl:if test="self::ref-item"><xsl:value-of select="concat(@ref-num, '. ')"/></xsl:if>
      <xsl:value-of select="normalize-space(.)"/>
    </xsl:variable>
    <xsl:choose>
      <xsl:when test="number($maxwidth) &gt; 0">
        <xsl:call-template name="wrap">
          <xsl:with-param name="text" select="normalize-space($text)"/>
        </xsl:call-template>
      </xsl:when>
      <xsl:otherwise>
        <xsl:value-of select="normalize-space($text)"/>
      </xsl:otherwise>
    </xsl:choose>
    <xsl:text>&#10;</xsl:text>
  </xsl:template>

  <xsl:template match="replacedTable">
    <xsl:for-each select="row">
      <xsl:value-of select="concat(., '&#10;')"/>
    </xsl:for-each>
  </xsl:template>

  <xsl:template match="text()"/>

  <!-- Writes text word by word, breaking the line before a word that would pass maxwidth. -->
  <xsl:template name="wrap">
    <xsl:param name="text"/>
    <xsl:param name="line" select="''"/>
    <xsl:choose>
      <xsl:when test="$text = ''">
        <xsl:value-of select="$line"/>
      </xsl:when>
      <xsl:otherwise>
        <xsl:variable name="word" select="substring-before(concat($text, ' '), ' ')"/>
        <xsl:variable name="rest" select="substring-after($text, ' ')"/>
        <xsl:choose>
          <xsl:when test="$line = ''">
            <xsl:call-template name="wrap">
              <xsl:with-param name="text" select="$rest"/>
              <xsl:with-param name="line" select="$word"/>
            </xsl:call-template>
          </xsl:when>
          <xsl:when test="string-length($line) + 1 + string-length($word) &gt; number($maxwidth)">
            <xsl:value-of select="concat($line, '&#10;')"/>
            <xsl:call-template name="wrap">
              <xsl:with-param name="text" select="$rest"/>
              <xsl:with-param name="line" select="$word"/>
            </xsl:call-template>
          </xsl:when>
          <xsl:otherwise>
            <xsl:call-template name="wrap">
              <xsl:with-param name="text" select="$rest"/>
              <xsl:with-param name="line" select="concat($line, ' ', $word)"/>
            </xsl:call-template>
          </xsl:otherwise>
        </xsl:choose>
      </xsl:otherwise>
    </xsl:choose>
  </xsl:template>
</xsl:stylesheet>
