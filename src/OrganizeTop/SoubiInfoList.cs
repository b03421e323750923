/*
 * Sets up one SoubiInfo slot for each entry in the user's accessory box, then waits until every
 * slot reports IsSetupEnd before raising its own flag. Slots are matched to box entries by
 * position, so the serialized list needs at least as many slots as the box has entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Buff;

namespace OrganizeTop
{
    using Data;
    using Network.Api.DataModel;

	public class SoubiInfoListParam
	{
		public Data.UserData UserData { get; set; }
	}

    public class SoubiInfoList : MonoBehaviour
    {
		public void Setup( SoubiInfoListParam param )
		{
			Param = param;

			IsSetupEnd = false;

			StartCoroutine( SetupRoutine() );
		}
  
        public bool IsSetupEnd { get; private set; }
        
        private IEnumerator SetupRoutine()
        {
			List<AccessoryBoxBuff>	soubiList = Param.UserData.AccessoryBox;
			int soubiIndex = 0;
			var setupQ = new Queue<SoubiInfo>();

			foreach ( var item in soubiList )
			{
                Equipment soubi = Param.UserData.GetEquipmentData( item.SequenceId );
                SoubiInfo info = SoubiInfos[soubiIndex];
                info.Setup( soubi, Param.UserData );
                
                setupQ.Enqueue( info );

				soubiIndex++; 
			}

			// Each frame only the front of the queue is checked, so at most one slot leaves per
			// frame.
			while ( setupQ.Count > 0 )
			{
                var info = setupQ.Peek();
                if ( info.IsSetupEnd ) {
                    setupQ.Dequeue();
                }

				yield return null;
			}

            IsSetupEnd = true;
        }

		private SoubiInfoListParam Param { get; set; }

        [SerializeField]
        private List<SoubiInfo> m_SoubiInfos;
        private List<SoubiInfo> SoubiInfos { get { return m_SoubiInfos; } }
    }
}
