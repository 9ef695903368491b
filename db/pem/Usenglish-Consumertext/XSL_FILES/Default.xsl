<?xml version="1.0" encoding="utf-8"?>
<!-- Renders a patient education monograph as HTML. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" indent="no"/>

  <xsl:template match="/pem">
    <html>
      <body>
        <h1><xsl:value-of select="title"/></h1>
        <xsl:for-each select="section">
          <h2><xsl:value-of select="head"/></h2>
          <xsl:for-each select="para">
            <p><xsl:value-of select="."/></p>
          </xsl:for-each>
        </xsl:for-each>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
