/*
 * Holds a map object's ID, name, ground flag and variation number; the setters are private, so
 * only code inside this class can assign them.
 */
using UnityEngine;
using Network.Api.DataModel;

namespace Data
{
    public class MapObjectData
    {
        public int ID 
        { 
            get; 
            private set;
        }

        public string Name 
        { 
            get; 
            private set; 
        }

        public bool IsGround 
        { 
            get; 
            private set; 
        }

        public int Variation 
        {
            get; 
            private set;
        }
    }
}
