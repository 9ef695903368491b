<?xml version="1.0" encoding="utf-8"?>
<!-- Finds the paragraphs of a tag-stripped monograph whose text contains the search term.
     One Result per paragraph, with the head and sect-id of its section. General statements (ahfs-mono gen-stmt="yes") are skipped.
     caseSensitive is "True" or "False". -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" omit-xml-declaration="yes"/>
  <xsl:param name="searchTerm" select="''"/>
  <xsl:param name="caseSensitive" select="'False'"/>

  <xsl:variable name="upper" select="'ABCDEFGHIJKLMNOPQRSTUVWXYZ'"/>
  <xsl:variable name="lower" select="'abcdefghijklmnopqrstuvwxyz'"/>

  <xsl:template match="/">
    <Results>
      <xsl:for-each select="/dif/ahfs/ahfs-mono[not(@gen-stmt = 'yes')]//para[ancestor::*[@sect-id]]">
        <xsl:variable name="para" select="normalize-space(.)"/>
        <xsl:variable name="text">
          <xsl:choose>
            <xsl:when test="$caseSensitive = 'True'"><xsl:value-of select="$para"/></xsl:when>
            <xsl:otherwise><xsl:value-of select="translate($para, $upper, $lower)"/></xsl:otherwise>
          </xsl:choose>
        </xsl:variable>
        <xsl:variable name="term">
          <xsl:choose>
            <xsl:when test="$caseSensitive = 'True'"><xsl:value-of select="$searchTerm"/></xsl:when>
            <xsl:otherwise><xsl:value-of select="translate($searchTerm, $upper, $lower)"/></xsl:otherwise>
          </xsl:choose>
        </xsl:variable>
        <xsl:if test="contains($text, $term)">
          <xsl:variable name="sect" select="ancestor::*[@sect-id][1]"/>
          <Result section="{$sect/head}" sectionID="{$sect/@sect-id}">
            <xsl:value-of select="$para"/>
          </Result>
        </xsl:if>
      </xsl:for-each>
    </Results>
  </xsl:template>
</xsl:stylesheet>
