/*
 * Team business object base. SetAttributes checks a TeamAttributeSet's Id against this object and
 * then copies Name and Description onto it. GetAttributes returns a fresh TeamAttributeSet holding
 * the current Id, Name and Description.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using System;

namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Implementation
{
    public abstract class CTeamImplBase : CObjectImplBase, ITeamBase
    {
        #region constructors and destructors

        public CTeamImplBase(IRepository pRepository, IObjectImpl pObject) :
            base(pRepository, pObject)
        {
            // empty
        }

        #endregion

        #region object methods

        public void SetAttributes(TeamAttributeSet pAttributes)
        {
            // check input values
            if (!String.IsNullOrEmpty(pAttributes.Id))
            {
                if (pAttributes.Id != this.Id)
                {
                    ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate(this.Id, pAttributes.Id);
                }
            }

            // check if we need to change name
            if (!String.IsNullOrEmpty(pAttributes.Name))
            {
                if (this.Name != pAttributes.Name)
                {
                    this.Name = pAttributes.Name;
                }
            }

            // check if we need to change description
            if (pAttributes.Description != null)
            {
                if (this.Description != pAttributes.Description)
                {
                    this.Description = pAttributes.Description;
                }
            }

            AttrValue[] values = new AttrValue[] { };
            this.Repository.GetObjTypeByName("IceNet.UserManagement.Team").GetAttrDefs(true);

            this.SetAttrValues(values);
        }

        public TeamAttributeSet GetAttributes()
        {
            // A new set is built on each call from the object's current properties.
            TeamAttributeSet vResult = new TeamAttributeSet();

            this.GetAttrValues();

            vResult.Id = this.Id;
            vResult.Name = this.Name;
            vResult.Description = this.Description;

            return vResult;
        }

        #endregion
    }
}
