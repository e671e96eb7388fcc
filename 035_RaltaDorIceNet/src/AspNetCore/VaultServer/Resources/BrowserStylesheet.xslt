<?xml version="1.0" encoding="utf-8"?>
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8"/>
  <xsl:template match="/iceVaultError">
    <html>
      <head><title>ice.NET Vault Server error</title></head>
      <body style="font-family: sans-serif">
        <h3>ice.NET Vault Server error</h3>
        <p><xsl:value-of select="message"/></p>
        <pre><xsl:value-of select="details"/></pre>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
