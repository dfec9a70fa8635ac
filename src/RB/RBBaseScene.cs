using UnityEngine;
using Common;
using Facebook.Unity;

using BackEnd;

namespace RB {
    public class RBBaseScene : BaseScene {
        
        /// <summary>
        /// Clears registered map objects before base teardown, so the next scene does not inherit
        /// them.
        /// </summary>
        public override void OnDestroy() {
            RabbitObjectMgr.Clear();
            base.OnDestroy();
        }
    }
}
