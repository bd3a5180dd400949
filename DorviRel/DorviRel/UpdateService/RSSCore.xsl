<?xml version="1.0" encoding="utf-8"?>
<!-- Turns an update description (RSS 2.0) into the HTML page the update dialogs show. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8"/>
  <xsl:template match="/rss/channel">
    <html>
      <body>
        <h3><xsl:value-of select="title"/></h3>
        <xsl:for-each select="item">
          <p><b><xsl:value-of select="title"/></b><br/><xsl:value-of select="description"/></p>
        </xsl:for-each>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
