/*
 * Builds an XML Schema (XSD) from the object and relationship types of a set of packages and
 * writes it out. The TextWriter overload wraps its target in an indenting XmlWriter and passes it
 * to the XmlWriter overload, which does all the work. That overload makes three passes over
 * mPackages. The first declares one complex type per object type ("_OT") and per relationship type
 * ("_RT"). The second and third list those types as elements inside a "Data" complex type, which
 * also becomes the root element. The schema is compiled through an XmlSchemaSet before it is
 * written and flushed.
 */
using System.Xml;
using System.Xml.Schema;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Development.XmlSchema
{
    public class XmlSchemaGenerator
    {
        /// <summary>
        /// The array is kept as passed and read once per pass in Generate, so its order fixes the
        /// order of the types and elements in the output.
        /// </summary>
        internal IPackage[] mPackages;

        public XmlSchemaGenerator(IPackage[] aPackages)
        {
            mPackages = aPackages;
        }

        /// <summary>
        /// OmitXmlDeclaration = false makes the output start with an XML declaration. The inner
        /// Generate flushes the writer, so the text reaches pTextWriter before this returns.
        /// </summary>
        public void Generate(System.IO.TextWriter pTextWriter)
        {
            XmlWriterSettings lSettings = new XmlWriterSettings();
            lSettings.OmitXmlDeclaration = false;
            lSettings.Indent = true;
            XmlWriter lWriter = XmlWriter.Create(pTextWriter, lSettings);
            Generate(lWriter);
        }

        public void Generate(XmlWriter pXmlWriter)
        {
            System.Xml.Schema.XmlSchema lXmlSchema = new System.Xml.Schema.XmlSchema();
            XmlSchemaComplexType            lScTCAttrs, lScTCT;
            XmlSchemaSequence                               lScTSeq;

            XmlSchemaComplexType                    lSceTCObjs;
            XmlSchemaChoice                 lScTSeqObjs;

            XmlSchemaElement                lScEObjs;
            XmlSchemaComplexType                    lSceTCRels;
            XmlSchemaChoice                 lScTSeqRels;

            XmlSchemaElement                lScERels;
            XmlSchemaComplexType                    lSceTCTData;

            XmlSchemaDocumentation lDoc;
            XmlSchemaAnnotation lAnnotation;

            foreach (IPackage lPackage in mPackages)
            {
                // 1. Definiere die Datenstrukturen der ObjTypes
                foreach (IObjType lObjType in lPackage.GetObjTypes())
                {
                    // Beginne die ObjektBeschreibung
                    lScTCT = new XmlSchemaComplexType();
                    lXmlSchema.Items.Add(lScTCT);
                    // The suffix keeps type names apart from element names: an object type
                    // "Person" yields complex type "Person_OT", which step 3.1 references by that
                    // name. Two types with the same name in any packages would give duplicate
                    // global types, and Compile would reject the schema.
                    lScTCT.Name = lObjType.Name + "_OT";

                    lAnnotation = new XmlSchemaAnnotation();
                    lScTCT.Annotation = lAnnotation;

                    lDoc = new XmlSchemaDocumentation();
                    lAnnotation.Items.Add(lDoc);

                    // A throwaway XmlDocument serves only as a factory for the text node. The
                    // documentation reads "DisplayName: Description", e.g. "Person: A natural
                    // person".
                    lDoc.Markup = new XmlNode[] { new XmlDocument().CreateTextNode(lObjType.DisplayName + ": " + lObjType.Description) }; ;

                    XmlSchemaAttribute lScAId = new XmlSchemaAttribute();
                    lScTCT.Attributes.Add(lScAId);
                    lScAId.Name = "Id";
                    // xs:ID requires each Id value to be unique within an instance document. This
                    // is what lets the relationships' IDREF attributes point at objects.
                    lScAId.SchemaTypeName = new XmlQualifiedName("ID", "http://www.w3.org/2001/XMLSchema");
                    lScAId.Use = XmlSchemaUse.Required;

                    XmlSchemaAttribute lScAName = new XmlSchemaAttribute();
                    lScTCT.Attributes.Add(lScAName);
                    lScAName.Name = "Name";
                    lScAName.SchemaTypeName = new XmlQualifiedName("string", "http://www.w3.org/2001/XMLSchema");
                    lScAName.Use = XmlSchemaUse.Required;

                    XmlSchemaSequence lScTS = new XmlSchemaSequence();
                    lScTCT.Particle = lScTS;

                    XmlSchemaElement lScD = new XmlSchemaElement();
                    lScTS.Items.Add(lScD);
                    // No MinOccurs is set, so the default of 1 applies: every object carries
                    // exactly one Description element, and it comes before any attribute element.
                    lScD.Name = "Description";
                    lScD.SchemaTypeName = new XmlQualifiedName("string", "http://www.w3.org/2001/XMLSchema");

                    // An element is added for each returned attribute definition. The array must
                    // not be null, since its Length is read directly.
                    IAttrDef[] lAttrDefs = lObjType.GetAttrDefs(true);
                    // The choice is only added when there are attributes, so attribute-less types
                    // consist of just Description.
                    if (lAttrDefs.Length > 0)
                    {
                        XmlSchemaChoice lScTCh = new XmlSchemaChoice();
                        lScTS.Items.Add(lScTCh);
                        // MinOccurs 0 with unbounded max lets attribute elements appear in any
                        // order, repeat, or be absent entirely after Description.
                        lScTCh.MinOccurs = 0;
                        lScTCh.MaxOccursString = "unbounded";


                        foreach (IAttrDef lAttrDef in lAttrDefs)
                        {
                            XmlSchemaElement lScAD = new XmlSchemaElement();
                            lScTCh.Items.Add(lScAD);

                            // The prefix comes from the attribute's own ObjType rather than
                            // lObjType, e.g. "Person.Age". An attribute returned for a type but
                            // defined on another gets that other type's name.
                            lScAD.Name = lAttrDef.ObjType.Name + "." + lAttrDef.Name;
                            lScAD.SchemaTypeName = new XmlQualifiedName("string", "http://www.w3.org/2001/XMLSchema");

                            lAnnotation = new XmlSchemaAnnotation();
                            lScAD.Annotation = lAnnotation;

                            lDoc = new XmlSchemaDocumentation();
                            lAnnotation.Items.Add(lDoc);

                            lDoc.Markup = new XmlNode[] { new XmlDocument().CreateTextNode(lAttrDef.DisplayName + ": " + lAttrDef.Description) }; ;
                        }
                    }
                }

                // 2. Definiere die Datenstrukturen der RelTypes
                foreach (IRelType lRelType in lPackage.GetRelTypes())
                {
                    lScTCT = new XmlSchemaComplexType();
                    lXmlSchema.Items.Add(lScTCT);
                    lScTCT.Name = lRelType.Name + "_RT";

                    lAnnotation = new XmlSchemaAnnotation();
                    lScTCT.Annotation = lAnnotation;

                    lDoc = new XmlSchemaDocumentation();
                    lAnnotation.Items.Add(lDoc);

                    lDoc.Markup = new XmlNode[] { new XmlDocument().CreateTextNode(lRelType.DisplayName + ": " + lRelType.Description) }; ;

                    XmlSchemaAttribute lScAId = new XmlSchemaAttribute();
                    lScTCT.Attributes.Add(lScAId);
                    lScAId.Name = "Id";
                    lScAId.SchemaTypeName = new XmlQualifiedName("ID", "http://www.w3.org/2001/XMLSchema");
                    lScAId.Use = XmlSchemaUse.Required;

                    XmlSchemaAttribute lScAFrom = new XmlSchemaAttribute();
                    lScTCT.Attributes.Add(lScAFrom);
                    lScAFrom.Name = "From";
                    // From and To are both required IDREFs. Each must match some xs:ID value in
                    // the same document, such as an object's Id.
                    lScAFrom.SchemaTypeName = new XmlQualifiedName("IDREF", "http://www.w3.org/2001/XMLSchema");
                    lScAFrom.Use = XmlSchemaUse.Required;

                    XmlSchemaAttribute lScATo = new XmlSchemaAttribute();
                    lScTCT.Attributes.Add(lScATo);
                    lScATo.Name = "To";
                    lScATo.SchemaTypeName = new XmlQualifiedName("IDREF", "http://www.w3.org/2001/XMLSchema");
                    lScATo.Use = XmlSchemaUse.Required;

                    XmlSchemaSequence lScTS = new XmlSchemaSequence();
                    lScTCT.Particle = lScTS;

                    XmlSchemaElement lScD = new XmlSchemaElement();
                    lScTS.Items.Add(lScD);
                    lScD.Name = "Description";
                    lScD.SchemaTypeName = new XmlQualifiedName("string", "http://www.w3.org/2001/XMLSchema");

                    // Same pattern as for object types, but relationship attribute names take
                    // their prefix from RelType.
                    IRelAttrDef[] lRelAttrDefs = lRelType.GetAttrDefs();
                    if (lRelAttrDefs.Length > 0)
                    {
                        XmlSchemaChoice lScTCh = new XmlSchemaChoice();
                        lScTS.Items.Add(lScTCh);
                        lScTCh.MinOccurs = 0;
                        lScTCh.MaxOccursString = "unbounded";


                        foreach (IRelAttrDef lRelAttrDef in lRelAttrDefs)
                        {
                            XmlSchemaElement lScAD = new XmlSchemaElement();
                            lScTCh.Items.Add(lScAD);

                            lScAD.Name = lRelAttrDef.RelType.Name + "." + lRelAttrDef.Name;
                            lScAD.SchemaTypeName = new XmlQualifiedName("string", "http://www.w3.org/2001/XMLSchema");

                            lAnnotation = new XmlSchemaAnnotation();
                            lScAD.Annotation = lAnnotation;

                            lDoc = new XmlSchemaDocumentation();
                            lAnnotation.Items.Add(lDoc);

                            lDoc.Markup = new XmlNode[] { new XmlDocument().CreateTextNode(lRelAttrDef.DisplayName + ": " + lRelAttrDef.Description) }; ;
                        }
                    }
                }
            }

            // 3. Definiere den Datentyp Data, welcher die Objekte und Relationships enthält
            lSceTCTData = new XmlSchemaComplexType();
            lXmlSchema.Items.Add(lSceTCTData);
            lSceTCTData.Name = "Data";

            // lScTCAttrs is only a second reference to the same Data type object, so setting its
            // Particle configures Data.
            lScTCAttrs = lSceTCTData;
            lScTSeq = new XmlSchemaSequence();
            lScTCAttrs.Particle = lScTSeq;

            // 3.1. Erzeuge in Data die Objects
            lScEObjs = new XmlSchemaElement();
            lScTSeq.Items.Add(lScEObjs);
            // Because Objects is added to the sequence before Relationships, instance documents
            // must list all objects before any relationship.
            lScEObjs.Name = "Objects";

            lSceTCObjs = new XmlSchemaComplexType();
            lScEObjs.SchemaType = lSceTCObjs;

            // An unbounded choice with MinOccurs 0 allows any number of object elements of any
            // declared type, in any mix.
            lScTSeqObjs = new XmlSchemaChoice();
            lSceTCObjs.Particle = lScTSeqObjs;
            lScTSeqObjs.MinOccurs = 0;
            lScTSeqObjs.MaxOccursString = "unbounded";

            foreach (IPackage lPackage in mPackages)
            {
                foreach (IObjType lObjType in lPackage.GetObjTypes())
                {
                    // A. Objekt vom Typ lObjType
                    XmlSchemaElement lScObj = new XmlSchemaElement();
                    lScTSeqObjs.Items.Add(lScObj);
                    lScObj.Name = lObjType.Name;
                    // The reference uses the empty namespace because the schema declares no target
                    // namespace. Compile resolves it to the "_OT" type from step 1; a missing type
                    // would make Compile fail.
                    lScObj.SchemaTypeName = new XmlQualifiedName(lObjType.Name + "_OT", ""); ;
                }
            }

            // 3.2. Erzeuge in Data die Relationships
            lScERels = new XmlSchemaElement();
            lScTSeq.Items.Add(lScERels);
            lScERels.Name = "Relationships";

            lSceTCRels = new XmlSchemaComplexType();
            lScERels.SchemaType = lSceTCRels;

            // Mirrors the Objects choice for relationship elements, which are typed by their "_RT"
            // complex types.
            lScTSeqRels = new XmlSchemaChoice();
            lSceTCRels.Particle = lScTSeqRels;
            lScTSeqRels.MinOccurs = 0;
            lScTSeqRels.MaxOccursString = "unbounded";

            foreach (IPackage lPackage in mPackages)
            {
                foreach (IRelType lRelType in lPackage.GetRelTypes())
                {
                    // A. Relationship vom Typ lRelType
                    XmlSchemaElement lScRel = new XmlSchemaElement();
                    lScTSeqRels.Items.Add(lScRel);
                    lScRel.Name = lRelType.Name;
                    lScRel.SchemaTypeName = new XmlQualifiedName(lRelType.Name + "_RT", ""); ;
                }
            }

            // 3.3. Definiere die Wurzel <Data/> des Schemas, allgemeingültig für alle XML-Datendokumente
            XmlSchemaElement lRootElement = new XmlSchemaElement();
            lXmlSchema.Items.Add(lRootElement);
            // The global element "Data" and the complex type "Data" share a name. XSD keeps
            // element and type names in separate symbol spaces, so this does not clash.
            lRootElement.Name = "Data";
            lRootElement.SchemaTypeName = new XmlQualifiedName("Data", "");


            XmlSchemaSet lSS = new XmlSchemaSet();
            lSS.Add(lXmlSchema);
            // Compile resolves all type references and checks the schema. Errors such as duplicate
            // or unresolved names surface here, before anything is written.
            lSS.Compile();

            System.Xml.Schema.XmlSchema? lXmlSchemaOut = null;
            // Only one schema was added to the set, so this loop leaves lXmlSchemaOut referring to
            // it. The null-forgiving use below relies on that.
            foreach (System.Xml.Schema.XmlSchema item in lSS.Schemas())
                lXmlSchemaOut = item;

            XmlNamespaceManager lNamespaceManager = new XmlNamespaceManager(new NameTable());
            // Mapping "xs" to the XSD namespace makes the written schema use the xs: prefix for
            // its own elements and built-in types.
            lNamespaceManager.AddNamespace("xs", "http://www.w3.org/2001/XMLSchema");

            lXmlSchemaOut!.Write(pXmlWriter, lNamespaceManager);
            // Flushing is needed so that buffered output reaches the underlying writer, since this
            // method neither closes nor disposes pXmlWriter.
            pXmlWriter.Flush();
        }
    }
}
