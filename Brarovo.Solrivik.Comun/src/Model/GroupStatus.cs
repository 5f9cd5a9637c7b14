/*
 * Group states; Active and Inactive carry API string values in Description attributes, while
 * AllwaysActive carries none.
 */
using System.ComponentModel;
using Brarovo.Solrivik.Comun.Utils.Attributes;

namespace Brarovo.Solrivik.Comun.Model
{
    public enum GroupStatus
    {
        [Description(ApiConstants.GroupStatus.ACTIVE)]
        Active,

        [Description(ApiConstants.GroupStatus.INACTIVE)]
        Inactive,

        AllwaysActive
    }
}
