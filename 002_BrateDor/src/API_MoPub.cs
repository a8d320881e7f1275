using UnityEngine;
#region MoPub


#endregion
