<?xml version="1.0" encoding="utf-8"?>
<!-- icefix index search: the preview XML of a search result (<p><f>fragment with <h>hit</h></f>...</p>,
     made by the engine's highlighter) as console text: one line per fragment, hits in [brackets]. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="text" encoding="utf-8"/>

  <xsl:template match="/p">
    <xsl:for-each select="f">
      <xsl:text>  ...</xsl:text>
      <xsl:apply-templates/>
      <xsl:text>...&#10;</xsl:text>
    </xsl:for-each>
  </xsl:template>

  <xsl:template match="h">
    <xsl:text>[</xsl:text><xsl:value-of select="."/><xsl:text>]</xsl:text>
  </xsl:template>

  <xsl:template match="text()">
    <xsl:value-of select="translate(., '&#10;&#13;&#9;', '   ')"/>
  </xsl:template>
</xsl:stylesheet>
