<?xml version="1.0" encoding="utf-8"?>
<!-- Excel 2003 XML spreadsheet to the table form ExcelXml.GetData reads: book/page[@name]/row/cell.
     Rows and cells skipped through ss:Index are filled with empty ones. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:ss="urn:schemas-microsoft-com:office:spreadsheet">
  <xsl:output method="xml" indent="no"/>
  <xsl:template match="/">
    <book>
      <xsl:for-each select="ss:Workbook/ss:Worksheet">
        <page name="{@ss:Name}">
          <xsl:for-each select="ss:Table/ss:Row">
            <xsl:call-template name="gap"><xsl:with-param name="name" select="'row'"/></xsl:call-template>
            <row>
              <xsl:for-each select="ss:Cell">
                <xsl:call-template name="gap"><xsl:with-param name="name" select="'cell'"/></xsl:call-template>
                <cell><xsl:value-of select="ss:Data"/></cell>
              </xsl:for-each>
            </row>
          </xsl:for-each>
        </page>
      </xsl:for-each>
    </book>
  </xsl:template>
  <!-- Empty elements for the positions between the sibling before and the ss:Index of this Row or Cell
       (a sibling's position: the nearest ss:Index before it plus the siblings since). -->
  <xsl:template name="gap">
    <xsl:param name="name"/>
    <xsl:variable name="s" select="preceding-sibling::ss:Row|preceding-sibling::ss:Cell"/>
    <xsl:variable name="a" select="$s[@ss:Index][last()]"/>
    <xsl:variable name="prev">
      <xsl:choose>
        <xsl:when test="$a"><xsl:value-of select="$a/@ss:Index + count($s) - count($a/preceding-sibling::ss:Row|$a/preceding-sibling::ss:Cell) - 1"/></xsl:when>
        <xsl:otherwise><xsl:value-of select="count($s)"/></xsl:otherwise>
      </xsl:choose>
    </xsl:variable>
    <xsl:call-template name="blank">
      <xsl:with-param name="name" select="$name"/>
      <xsl:with-param name="n" select="number(@ss:Index) - $prev - 1"/>
    </xsl:call-template>
  </xsl:template>
  <xsl:template name="blank">
    <xsl:param name="name"/>
    <xsl:param name="n"/>
    <xsl:if test="$n &gt; 0">
      <xsl:element name="{$name}"/>
      <xsl:call-template name="blank">
        <xsl:with-param name="name" select="$name"/>
        <xsl:with-param name="n" select="$n - 1"/>
      </xsl:call-template>
    </xsl:if>
  </xsl:template>
</xsl:stylesheet>
