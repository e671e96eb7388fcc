<?xml version="1.0" encoding="utf-8"?>
<!-- Search results control: the preview XML of a search result (<p><f>fragment with <h>hit</h></f>...</p>,
     made by the engine's highlighter) as HTML: the fragments one after the other, hits in bold. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" omit-xml-declaration="yes"/>

  <xsl:template match="/p">
    <span>
      <xsl:for-each select="f">
        <xsl:text>...</xsl:text>
        <xsl:apply-templates/>
        <xsl:text>... </xsl:text>
      </xsl:for-each>
    </span>
  </xsl:template>

  <xsl:template match="h">
    <b><xsl:value-of select="."/></b>
  </xsl:template>
</xsl:stylesheet>
