/*
 * Changes the owner's own speed while it stands on tiles of one id. On each "OnStop" it compares
 * the id of the owner's target tile with Options[0]: on entering, it multiplies speed by the
 * Options[1] factor and plays an effect, and on leaving, it divides by the same factor and stops
 * the effect. IsApplied ensures each multiply is matched by one divide, however many stops happen
 * on the same tile.
 */
using UnityEngine;
using Common;

namespace RB
{
    //==============================================================================
    // 지정된 타일 위에 있으면 자신 속도 변경
    //==============================================================================
    public class CSpeedOnTile : RabbitComponent
    {
        //==============================================================================
        //						Public Field
        //==============================================================================
        public bool         IsApplied;
        /// <summary>
        /// Kept after the first spawn and replayed on later entries instead of spawning again.
        /// </summary>
        public Effect       Effect;


        //==============================================================================
        // 생성된 컴포넌트가 초기화될 때 호출되는 함수.
        //==============================================================================
        public CSpeedOnTile() : base()
        {
        }


        //==============================================================================
        // 메세지 처리 함수.
        //==============================================================================
        public override void OnMessage(string message, RabbitObject obj)
        {
            switch (message)
            {
                // Checked only when a move completes, so tiles crossed mid-path are not
                // considered.
                case "OnStop":
                    var buffData = GameMgr.DataMgr.ComponentDataMgr.GetData(Key);

                    // 현재 적용중
                    if (IsApplied)
                    {
                        // 이탈
                        if (Owner.TargetTile.GetId() != buffData.Options[0])
                        {
                            // Dividing by the factor used on entry restores the earlier speed,
                            // unless something else changed it meanwhile.
                            Owner.DivideCurrentSpeed(BRIVETIXUtil.PerMil(buffData.Options[1]));
                            this.IsApplied = false;

                            // Stopped rather than returned, so the same instance can be replayed.
                            if (this.Effect)
                            {
                                this.Effect.Stop();
                            }
                        }
                    }
                    // 대기중
                    else
                    {
                        // 타일에 진입
                        if (Owner.TargetTile.GetId() == buffData.Options[0])
                        {
                            Owner.MultipleCurrentSpeed(BRIVETIXUtil.PerMil(buffData.Options[1]));
                            this.IsApplied = true;

                            // The first entry spawns the effect; later entries replay the kept
                            // one.
                            if (this.Effect == null)
                            {
                                this.Effect = PlayEffect(0, Owner.Transform);
                            }
                            else
                            {
                                this.Effect.Play();
                            }
                        }
                    }

                    break;
            }
        }
    }
}
