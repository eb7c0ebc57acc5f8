// Stand-in for the Batch promo-code plugin: no offer is ever granted and the server refuses every code.
using System.Collections.Generic;
using UnityEngine;

namespace Batch
{
    public class BatchPlugin : MonoBehaviour
    {
        public readonly UnlockModule Unlock = new UnlockModule();

        /// <summary>
        /// Ignores config here; the real plugin starts Batch with it.
        /// </summary>
        public void StartPlugin(Config config)
        {
        }
    }

    public class UnlockModule
    {
        // Never raised: there is no offer and no code is accepted.
        public event RedeemAutomaticOfferHandler RedeemAutomaticOffer { add { } remove { } }
        public event RestoreSuccessHandler RestoreSuccess { add { } remove { } }
        public event RedeemCodeSuccessHandler RedeemCodeSuccess { add { } remove { } }
        public event RedeemCodeFailedHandler RedeemCodeFailed;

        /// <summary>
        /// Fails within the call here; the real module answers only after a network request.
        /// </summary>
        public void RedeemCode(string code)
        {
            if (RedeemCodeFailed != null)
            {
                RedeemCodeFailed(code, FailReason.INVALID_CODE, new CodeErrorInfo { Type = CodeErrorInfoType.UNKNOWN_CODE });
            }
        }
    }

    public class Config
    {
        public string IOSAPIKey;
        public string AndroidAPIKey;
    }

    public class Offer
    {
        public List<Feature> Features = new List<Feature>();
        public List<Resource> Resources = new List<Resource>();
        public Dictionary<string, string> AdditionalParameters = new Dictionary<string, string>();
    }

    public class Feature
    {
        public string Reference;
        public string Value;
    }

    public class Resource
    {
        public string Reference;
        public int Quantity;
    }

    public class CodeErrorInfo
    {
        public CodeErrorInfoType Type;
    }
}
