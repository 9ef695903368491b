<?xml version="1.0" encoding="utf-8"?>
<!-- Renders a monograph section (or a notification or disclaimer) as an HTML fragment.
     graphicPath is the folder prefix of graphic files. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" indent="no"/>
  <xsl:param name="graphicPath" select="''"/>

  <xsl:template match="*[@sect-id]">
    <div class="section" id="{@sect-id}">
      <xsl:choose>
        <xsl:when test="ancestor::*[@sect-id]">
          <h3><xsl:apply-templates select="head/node()"/></h3>
        </xsl:when>
        <xsl:otherwise>
          <h2 class="topLevelTitle"><xsl:apply-templates select="head/node()"/></h2>
        </xsl:otherwise>
      </xsl:choose>
      <xsl:apply-templates select="node()[not(self::head)]"/>
    </div>
  </xsl:template>

  <xsl:template match="unlbl-use-fn|mono-ref">
    <div class="section">
      <h2 class="topLevelTitle"><xsl:apply-templates select="head/node()"/></h2>
      <xsl:apply-templates select="node()[not(self::head)]"/>
    </div>
  </xsl:template>

  <xsl:template match="copyright">
    <div class="section">
      <xsl:for-each select="para">
        <p class="copyright"><xsl:apply-templates/></p>
      </xsl:for-each>
    </div>
  </xsl:template>

  <xsl:template match="para">
    <p><xsl:apply-templates/></p>
  </xsl:template>

  <xsl:template match="emph">
    <i><xsl:apply-templates/></i>
  </xsl:template>

  <xsl:template match="ref">
    <sup><a href="#ref-{@ref-num}" dataType="Reference" data="{@data}">[<xsl:value-of select="@ref-num"/>]</a></sup>
  </xsl:template>

  <xsl:template match="ref-item">
    <p id="ref-{@ref-num}"><xsl:value-of select="concat(@ref-num, '. ')"/><xsl:apply-templates/></p>
  </xsl:template>

  <xsl:template match="graphic">
    <img src="{concat($graphicPath, @file)}"/>
  </xsl:template>

  <xsl:template match="table">
    <table class="prepsTable">
      <xsl:if test="head">
        <caption class="prepsTableHeader"><xsl:apply-templates select="head/node()"/></caption>
      </xsl:if>
      <xsl:for-each select="tgroup/thead/row">
        <tr class="prepsTableRowHeader">
          <xsl:for-each select="entry"><th><xsl:apply-templates/></th></xsl:for-each>
        </tr>
      </xsl:for-each>
      <xsl:for-each select="tgroup/tbody/row">
        <tr>
          <xsl:for-each select="entry"><td><xsl:apply-templates/></td></xsl:for-each>
        </tr>
      </xsl:for-each>
    </table>
    <xsl:for-each select="annotation/para">
      <p class="prepsAnnotation"><xsl:apply-templates/></p>
    </xsl:for-each>
  </xsl:template>

  <xsl:template match="entry/para">
    <xsl:apply-templates/>
    <xsl:if test="following-sibling::para"><br/></xsl:if>
  </xsl:template>
</xsl:stylesheet>
