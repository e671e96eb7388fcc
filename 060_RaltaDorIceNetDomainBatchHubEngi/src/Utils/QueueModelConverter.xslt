<?xml version="1.0" encoding="utf-8"?>
<!--
  Converts an older .icequeue file into the current queue format.
  The older file is a plain model/data export of the queue package (root element D5, its
  QueueConfig objects directly under Data); the current format wraps the same Model in a Queue
  element and lists the QueueConfig objects under Data/Objects.
  Everything else is copied unchanged, so a file that is neither stays invalid and is refused
  by the importer's checks.
-->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" encoding="utf-8" indent="yes" />

  <xsl:template match="/D5">
    <Queue>
      <xsl:apply-templates select="@* | node()" />
    </Queue>
  </xsl:template>

  <xsl:template match="/D5/Data">
    <Data>
      <xsl:apply-templates select="@*" />
      <Objects>
        <xsl:apply-templates select="Object" />
      </Objects>
      <xsl:apply-templates select="node()[not(self::Object)]" />
    </Data>
  </xsl:template>

  <xsl:template match="@* | node()">
    <xsl:copy>
      <xsl:apply-templates select="@* | node()" />
    </xsl:copy>
  </xsl:template>
</xsl:stylesheet>
