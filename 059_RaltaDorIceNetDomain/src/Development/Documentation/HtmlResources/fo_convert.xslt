<?xml version="1.0" encoding="utf-8"?>
<!-- Converts the model documentation modeldoc.xml (HtmlGenerator.ExportXml: ModelDoc with Package,
     AttrType, ObjType, RelType) to XSL-FO (modeldoc.fo) for a printed documentation: a title page
     with caption, author, company and version, then one section per package with its attribute
     types, object types and relationship types. Charts are listed by caption. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:fo="http://www.w3.org/1999/XSL/Format">
  <xsl:output method="xml" encoding="utf-8" indent="yes"/>

  <xsl:template match="/ModelDoc">
    <fo:root font-family="Helvetica" font-size="10pt">
      <fo:layout-master-set>
        <fo:simple-page-master master-name="A4" page-width="210mm" page-height="297mm" margin="20mm">
          <fo:region-body margin-top="10mm" margin-bottom="10mm"/>
          <fo:region-before extent="10mm"/>
          <fo:region-after extent="10mm"/>
        </fo:simple-page-master>
      </fo:layout-master-set>
      <fo:page-sequence master-reference="A4">
        <fo:static-content flow-name="xsl-region-before">
          <fo:block font-size="8pt" color="#707070" text-align="end"><xsl:value-of select="Caption"/></fo:block>
        </fo:static-content>
        <fo:static-content flow-name="xsl-region-after">
          <fo:block font-size="8pt" color="#707070" text-align="center"><fo:page-number/></fo:block>
        </fo:static-content>
        <fo:flow flow-name="xsl-region-body">
          <fo:block font-size="24pt" font-weight="bold" space-after="12pt"><xsl:value-of select="Caption"/></fo:block>
          <xsl:if test="Author != ''"><fo:block>Author: <xsl:value-of select="Author"/></fo:block></xsl:if>
          <xsl:if test="Company != ''"><fo:block>Company: <xsl:value-of select="Company"/></fo:block></xsl:if>
          <xsl:if test="Version != ''"><fo:block>Version: <xsl:value-of select="Version"/></fo:block></xsl:if>
          <xsl:apply-templates select="MarkupText"/>
          <xsl:if test="OverviewChart">
            <fo:block font-size="14pt" font-weight="bold" space-before="12pt" space-after="6pt">Overview</fo:block>
            <xsl:for-each select="OverviewChart">
              <fo:block>Chart: <xsl:value-of select="@Caption"/></fo:block>
            </xsl:for-each>
          </xsl:if>
          <xsl:apply-templates select="Package"/>
        </fo:flow>
      </fo:page-sequence>
    </fo:root>
  </xsl:template>

  <xsl:template match="Package">
    <fo:block break-before="page" font-size="18pt" font-weight="bold" space-after="6pt" id="{@Id}">
      Package <xsl:value-of select="@Caption"/>
    </fo:block>
    <fo:block font-family="Courier" space-after="3pt"><xsl:value-of select="@Name"/> (<xsl:value-of select="@Version"/>)</fo:block>
    <xsl:apply-templates select="Description"/>
    <xsl:apply-templates select="MarkupText"/>
    <xsl:for-each select="PackageChart">
      <fo:block>Chart: <xsl:value-of select="@Caption"/></fo:block>
    </xsl:for-each>
    <xsl:if test="AttrType">
      <fo:block font-size="14pt" font-weight="bold" space-before="12pt" space-after="6pt">Attribute Types</fo:block>
      <fo:table table-layout="fixed" width="100%" border="0.5pt solid #a0a0a0">
        <fo:table-column column-width="30%"/>
        <fo:table-column column-width="40%"/>
        <fo:table-column column-width="15%"/>
        <fo:table-column column-width="15%"/>
        <fo:table-header>
          <fo:table-row font-weight="bold" background-color="#d5dde8">
            <fo:table-cell padding="2pt"><fo:block>Display Name</fo:block></fo:table-cell>
            <fo:table-cell padding="2pt"><fo:block>Name</fo:block></fo:table-cell>
            <fo:table-cell padding="2pt"><fo:block>Type</fo:block></fo:table-cell>
            <fo:table-cell padding="2pt"><fo:block>Unit</fo:block></fo:table-cell>
          </fo:table-row>
        </fo:table-header>
        <fo:table-body>
          <xsl:for-each select="AttrType">
            <fo:table-row id="{@Id}">
              <fo:table-cell padding="2pt"><fo:block font-weight="bold"><xsl:value-of select="@Caption"/></fo:block></fo:table-cell>
              <fo:table-cell padding="2pt">
                <fo:block font-family="Courier"><xsl:value-of select="@Name"/></fo:block>
                <xsl:apply-templates select="Description"/>
                <xsl:if test="EnumVals != ''"><fo:block font-size="8pt">Values: <xsl:value-of select="EnumVals"/></fo:block></xsl:if>
                <xsl:apply-templates select="MarkupText"/>
              </fo:table-cell>
              <fo:table-cell padding="2pt"><fo:block><xsl:value-of select="@Type"/></fo:block></fo:table-cell>
              <fo:table-cell padding="2pt"><fo:block><xsl:value-of select="@Unit"/></fo:block></fo:table-cell>
            </fo:table-row>
          </xsl:for-each>
        </fo:table-body>
      </fo:table>
    </xsl:if>
    <xsl:if test="ObjType">
      <fo:block font-size="14pt" font-weight="bold" space-before="12pt" space-after="6pt">Object Types</fo:block>
      <xsl:apply-templates select="ObjType"/>
    </xsl:if>
    <xsl:if test="RelType">
      <fo:block font-size="14pt" font-weight="bold" space-before="12pt" space-after="6pt">Relationship Types</fo:block>
      <xsl:apply-templates select="RelType"/>
    </xsl:if>
  </xsl:template>

  <xsl:template match="ObjType">
    <fo:block keep-with-next="always" font-weight="bold" space-before="8pt" background-color="#eaf1fa" padding="2pt" id="{@Id}">
      <xsl:value-of select="@Caption"/>
      <xsl:if test="@Abstract = 'True'"> (abstract)</xsl:if>
    </fo:block>
    <fo:block font-family="Courier"><xsl:value-of select="@Name"/></fo:block>
    <xsl:apply-templates select="Description"/>
    <xsl:if test="Supertype">
      <fo:block>Supertypes: <xsl:for-each select="Supertype"><xsl:if test="position() &gt; 1">, </xsl:if><xsl:value-of select="@Caption"/></xsl:for-each></fo:block>
    </xsl:if>
    <xsl:apply-templates select="MarkupText"/>
    <xsl:call-template name="attrdefs"/>
  </xsl:template>

  <xsl:template match="RelType">
    <fo:block keep-with-next="always" font-weight="bold" space-before="8pt" background-color="#f7f0e6" padding="2pt" id="{@Id}">
      <xsl:value-of select="@Caption"/>
    </fo:block>
    <fo:block font-family="Courier"><xsl:value-of select="@Name"/></fo:block>
    <xsl:apply-templates select="Description"/>
    <fo:block>
      From <xsl:for-each select="ObjTypeFrom"><xsl:if test="position() &gt; 1">, </xsl:if><xsl:value-of select="@Caption"/></xsl:for-each>
      (<xsl:value-of select="@CardinalityFrom"/>)
      to <xsl:for-each select="ObjTypeTo"><xsl:if test="position() &gt; 1">, </xsl:if><xsl:value-of select="@Caption"/></xsl:for-each>
      (<xsl:value-of select="@CardinalityTo"/>)
    </fo:block>
    <xsl:apply-templates select="MarkupText"/>
    <xsl:call-template name="attrdefs"/>
  </xsl:template>

  <xsl:template name="attrdefs">
    <xsl:if test="AttrDef">
      <fo:table table-layout="fixed" width="100%" space-before="3pt" border="0.5pt solid #a0a0a0">
        <fo:table-column column-width="30%"/>
        <fo:table-column column-width="25%"/>
        <fo:table-column column-width="45%"/>
        <fo:table-body>
          <xsl:for-each select="AttrDef">
            <fo:table-row>
              <fo:table-cell padding="2pt">
                <fo:block><xsl:value-of select="@Caption"/></fo:block>
                <xsl:if test="Inherited"><fo:block font-size="8pt" color="#707070">from <xsl:value-of select="Inherited/@Caption"/></fo:block></xsl:if>
              </fo:table-cell>
              <fo:table-cell padding="2pt"><fo:block font-family="Courier"><xsl:value-of select="@Name"/></fo:block></fo:table-cell>
              <fo:table-cell padding="2pt">
                <fo:block><xsl:value-of select="TypeRef/@Caption"/> (<xsl:value-of select="TypeRef/@Type"/>)</fo:block>
                <xsl:apply-templates select="Description"/>
                <xsl:apply-templates select="MarkupText"/>
              </fo:table-cell>
            </fo:table-row>
          </xsl:for-each>
        </fo:table-body>
      </fo:table>
    </xsl:if>
  </xsl:template>

  <xsl:template match="Description">
    <xsl:if test=". != ''"><fo:block font-size="9pt" color="#505050"><xsl:value-of select="."/></fo:block></xsl:if>
  </xsl:template>

  <!-- Markup text is HTML converted from Markdown; its paragraphs become blocks, other markup is
       printed as plain text. -->
  <xsl:template match="MarkupText">
    <xsl:choose>
      <xsl:when test="*">
        <xsl:for-each select="*">
          <fo:block space-before="3pt" space-after="3pt"><xsl:value-of select="."/></fo:block>
        </xsl:for-each>
      </xsl:when>
      <xsl:when test=". != ''">
        <fo:block space-before="3pt" space-after="3pt"><xsl:value-of select="."/></fo:block>
      </xsl:when>
    </xsl:choose>
  </xsl:template>
</xsl:stylesheet>
