<?xml version="1.0" encoding="utf-8"?>
<!-- Standard mail template of icenotify: one HTML mail listing the user's messages of the mail XML
     (mail/messages/message, built by the domain's MailUtils.GetMailXmlData). The mail subject is the
     first <title> element of the result; p_landing_page_url is the configured landing page template. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" omit-xml-declaration="yes" indent="yes" encoding="utf-8"/>
  <xsl:param name="p_landing_page_url" select="''"/>

  <xsl:template match="/mail">
    <html>
      <head>
        <title>
          <xsl:choose>
            <xsl:when test="count(messages/message) = 1"><xsl:value-of select="messages/message/title"/></xsl:when>
            <xsl:otherwise><xsl:value-of select="count(messages/message)"/> new messages</xsl:otherwise>
          </xsl:choose>
        </title>
      </head>
      <body>
        <xsl:apply-templates select="messages/message"/>
        <xsl:if test="$p_landing_page_url != ''">
          <p><a href="{$p_landing_page_url}">Open ice.NET</a></p>
        </xsl:if>
      </body>
    </html>
  </xsl:template>

  <xsl:template match="message">
    <div class="message">
      <h3><xsl:value-of select="contextDisplayName"/>: <xsl:value-of select="title"/></h3>
      <p><xsl:value-of select="text"/></p>
      <p class="info"><xsl:value-of select="createdByDisplayText"/>, <xsl:value-of select="createdOnDisplayText"/></p>
      <xsl:if test="referenceText != ''">
        <p class="reference"><xsl:value-of select="referenceText"/></p>
      </xsl:if>
      <xsl:for-each select="attachment">
        <p class="attachment"><xsl:value-of select="@fileName"/></p>
      </xsl:for-each>
    </div>
  </xsl:template>
</xsl:stylesheet>
