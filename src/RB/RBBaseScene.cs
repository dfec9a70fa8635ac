/*
 * Scene base that empties the shared RabbitObjectMgr registry on destroy.
 */
using UnityEngine;
using Common;


namespace RB {
    public class RBBaseScene : BaseScene {
        
        public override void OnDestroy() {
            RabbitObjectMgr.Clear();
            base.OnDestroy();
        }
    }
}
