/*
 * Extension methods that ask a model element about its annotations, find its package, and build
 * display text for it. GetPackage picks its case with a type-pattern switch, while the two display
 * methods test the same six element kinds with a chain of type checks. No state is shared beyond
 * the static logger. Neither display method throws for an unknown kind or a null target: they log
 * an error and return an empty string.
 */
using RaltaDor.IceNet.Core.Model;
using NLog;
using System.Linq;

namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// Annotation target extensions.
    /// </summary>
    public static class AnnotationTargetExtensions
    {
        /// <summary>
        /// The logger.
        /// </summary>
        private static readonly Logger LOG = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns a value indicating whether the element is annotated with the specified object type.
        /// </summary>
        public static bool IsAnnotated(this IAnnotationTarget annotationTarget, IObjType annotationType)
        {
            // Any() stops at the first annotation found, so the result is true when at least one
            // annotation of this type exists and false for an empty sequence.
            return annotationTarget.GetAnnotations(annotationType).Any();
        }

        /// <summary>
        /// Returns a value indicating whether the element is annotated with the specified object type.
        /// </summary>
        public static bool IsAnnotated(this IAnnotationTarget annotationTarget, string annotationTypeName)
        {
            // Same test as the overload above, but the annotation type is given by name.
            return annotationTarget.GetAnnotations(annotationTypeName).Any();
        }

        /// <summary>
        /// Returns the package the element belongs to: a package itself, the package of a type, the
        /// package of the type that declares an attribute definition.
        /// </summary>
        public static IPackage GetPackage(this IAnnotationTarget annotationTarget)
        {
            // Cases are tried top to bottom and the first match wins, so an element that
            // implements several of these interfaces gets the package of the earliest one. A null
            // target matches no type pattern and falls through to default, returning null.
            switch (annotationTarget)
            {
                case IPackage package: return package;
                case IAttrType attrType: return attrType.Package;
                case IObjType objType: return objType.Package;
                case IRelType relType: return relType.Package;
                // Attribute definitions take the package of the object type that declares them,
                // and relationship attribute definitions take the package of their relationship
                // type.
                case IAttrDef attrDef: return attrDef.ObjType.Package;
                case IRelAttrDef relAttrDef: return relAttrDef.RelType.Package;
                default: return null;
            }
        }

        /// <summary>
        /// Returns the display name of the type.
        /// </summary>
        public static string GetTypeDisplayName(this IAnnotationTarget annotationTarget)
        {
            // Stays empty when no branch matches, so the caller gets "" rather than an exception.
            string display = "";
            // The checks run in a fixed order, object type first and package last. An element that
            // implements more than one of these interfaces gets the text of the first match.
            if (annotationTarget is IObjType)
            {
                display = IceNetTexts.ObjType;
            }
            else if (annotationTarget is IRelType)
            {
                display = IceNetTexts.RelType;
            }
            else if (annotationTarget is IAttrType)
            {
                display = IceNetTexts.AttrType;
            }
            else if (annotationTarget is IAttrDef)
            {
                display = IceNetTexts.AttrDef;
            }
            else if (annotationTarget is IRelAttrDef)
            {
                display = IceNetTexts.RelAttrDef;
            }
            else if (annotationTarget is IPackage)
            {
                display = IceNetTexts.Package;
            }
            else
            {
                // Reached for a null target or any kind not listed above; the empty string is
                // still returned.
                LOG.Error("Invalid annotation target type.");
            }

            return display;            
        }

        /// <summary>
        /// Returns the display name.
        /// </summary>
        public static string GetDisplayName(this IAnnotationTarget annotationTarget)
        {
            // Returned unchanged if no cast below succeeds.
            string display = "";

            IObjType objType = annotationTarget as IObjType;
            if (objType != null)
            {
                display = ModelUtils.GetDisplayName(objType);
            }
            else
            {
                IRelType relType = annotationTarget as IRelType;
                if (relType != null)
                {
                    display = ModelUtils.GetDisplayName(relType);
                }
                else
                {
                    IAttrType attrType = annotationTarget as IAttrType;
                    if (attrType != null)
                    {
                        display = ModelUtils.GetDisplayName(attrType);
                    }
                    else
                    {
                        IAttrDef attrDef = annotationTarget as IAttrDef;
                        if (attrDef != null)
                        {
                            // The owner name comes first, separated by " / ". For example, object
                            // type "Person" and attribute "Age" give "Person / Age".
                            display = ModelUtils.GetDisplayName(attrDef.ObjType) + " / " + ModelUtils.GetDisplayName(attrDef);
                        }
                        else
                        {
                            IRelAttrDef relAttrDef = annotationTarget as IRelAttrDef;
                            if (relAttrDef != null)
                            {
                                // Built the same way from the relationship type's name and the
                                // attribute's name.
                                display = ModelUtils.GetDisplayName(relAttrDef.RelType) + " / " + ModelUtils.GetDisplayName(relAttrDef);
                            }
                            else
                            {
                                IPackage pkg = annotationTarget as IPackage;
                                if (pkg != null)
                                {
                                    display = ModelUtils.GetDisplayName(pkg);
                                }
                                else
                                {
                                    // Null or an unknown kind only logs; the empty string is
                                    // returned.
                                    LOG.Error("Invalid annotation target type.");
                                }
                            }
                        }
                    }
                }
            }

            return display;
        }

    }
}
