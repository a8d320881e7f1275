using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
#region GooglePlayInAppBilling_V3



#endregion
