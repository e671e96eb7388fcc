<?xml version="1.0" encoding="utf-8"?>
<!-- Body of the change notification mail: the messages/message list of a subscriber as an HTML
     table, newest first. v_redirect_page, when given, is the page that opens a related item:
     its link is v_redirect_page?id=<related item id>. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes"/>
  <xsl:param name="v_redirect_page" select="''"/>
  <xsl:template match="/">
    <html>
      <body style="font-family: Arial, Helvetica, sans-serif; font-size: 10pt;">
        <table cellspacing="0" cellpadding="4" border="1" style="border-collapse: collapse;">
          <tr>
            <th align="left">Date (UTC)</th>
            <th align="left">By</th>
            <th align="left">Item</th>
            <th align="left">Change</th>
          </tr>
          <xsl:for-each select="messages/message">
            <xsl:sort select="@on" order="descending"/>
            <tr>
              <td valign="top"><xsl:value-of select="translate(substring(@on, 1, 19), 'T', ' ')"/></td>
              <td valign="top"><xsl:value-of select="@by"/></td>
              <td valign="top">
                <xsl:choose>
                  <xsl:when test="$v_redirect_page != '' and relatedItem/@id != ''">
                    <a href="{$v_redirect_page}?id={relatedItem/@id}"><xsl:value-of select="relatedItem/@name"/></a>
                  </xsl:when>
                  <xsl:otherwise>
                    <xsl:value-of select="relatedItem/@name"/>
                  </xsl:otherwise>
                </xsl:choose>
                <xsl:if test="relatedItem/@type != ''">
                  <br/><small><xsl:value-of select="relatedItem/@type"/></small>
                </xsl:if>
              </td>
              <td valign="top">
                <b><xsl:value-of select="title"/></b>
                <xsl:if test="content != ''">
                  <br/><xsl:value-of select="content"/>
                </xsl:if>
              </td>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
