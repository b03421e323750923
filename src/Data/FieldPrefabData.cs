/*
 * Pairs an integer ID with a prefab name string; both can be set publicly and there is no other
 * logic.
 */
using UnityEngine;
using Network.Api.DataModel;

namespace Data
{
    public class FieldPrefabData
    {
        public int ID
        {
            get;
            set;
        }

        public string prefabName
        {
            get;
            set;
        }
    }
}
