/*
 * Maps a ConfidentialAnnotationAttributeSet onto the Id, Name and Description of a repository
 * object and back, on top of CObjectImplBase.
 */
using System.Runtime.CompilerServices;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Model;

namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Implementation
{
    public abstract class CConfidentialAnnotationImplBase 
    : CObjectImplBase
    , IConfidentialAnnotationBase
    {
        public CConfidentialAnnotationImplBase( IRepository pRepository, IObjectImpl pObject )
        : base( pRepository, pObject )
        {}

        /// <summary>
        /// Applies a partial update: a non-empty Id must equal this object's Id, an empty Name
        /// keeps the current name, and a null Description keeps the current description, while an
        /// empty one replaces it.
        /// </summary>
        public void SetAttributes( ConfidentialAnnotationAttributeSet pAttributes )
        {
            if ( !string.IsNullOrEmpty( pAttributes.Id ) && ( pAttributes.Id != this.Id ) ) {
                ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate( this.Id, pAttributes.Id );
            }

            // Each field is written only when it differs, so an unchanged value leaves the
            // property untouched.
            if ( ( !string.IsNullOrEmpty( pAttributes.Name ) ) && ( this.Name != pAttributes.Name ) ) {
                this.Name = pAttributes.Name;
            }
            if (( null != pAttributes.Description ) && ( this.Description != pAttributes.Description )) {
                this.Description = pAttributes.Description;
            }


            var lTypeValues = new AttrValue[0];
            var objType = Repository.GetObjTypeByName( "IceNet.UserManagement.ConfidentialAnnotation" );
            var lAttrDefs = objType.GetAttrDefs( true );

            SetAttrValues( lTypeValues );
        }

        /// <summary>
        /// Builds a fresh attribute set from the current Id, Name and Description.
        /// </summary>
        public ConfidentialAnnotationAttributeSet GetAttributes()
        {
            var lResult = new ConfidentialAnnotationAttributeSet();
            var lTypeValues = GetAttrValues();

            lResult.Id = this.Id;
            lResult.Name = this.Name;
            lResult.Description = this.Description;

            return lResult;
        }
    }
}
