/*
 * Bomb that ignites when an object able to break it arrives, or after a countdown that starts the
 * first time it is pushed. Timer is its only saved option. The countdown shows each remaining
 * second in a dialog balloon before igniting.
 */
using UnityEngine;
using System.Collections;

namespace RB
{
    /// <summary>
    /// 시간차 폭탄.
    /// 
    /// 주변 타일을 날림.
    /// </summary>
    public class TimeBomb : Bomb
    {
        public enum Option
        {
            Timer = 0,

            Max,
        }

        public int Timer;

        private Coroutine _countDown;

        public override void Init()
        {
            base.Init();
            InitDialog();
        }

        public override string[] GetOptions()
        {
            var options = new System.Collections.Generic.List<string>();

            options.Add(Timer.ToString());

            return options.ToArray();
        }

        protected override void SetOptions(string[] options)
        {
            if (options != null && options.Length == (int)Option.Max)
            {
                // Unlike Switch, this uses int.Parse, so non-numeric text throws a FormatException
                // instead of falling back to a default.
                Timer = int.Parse(options[(int)Option.Timer]);
            }
        }

        public override void OnMessageSub(string message, RabbitObject obj)
        {
            switch (message)
            {
                case "OnArrive":
                    {
                        if (!CanBreakBy(obj))
                        {
                            return;
                        }

                        Ignition(Transform.position);
                        break;
                    }
            }
        }

        /// <summary>
        /// 강제 이동.
        /// </summary>
        public override bool ForceMove(RabbitObject cause, DirectionType type)
        {
            if (base.ForceMove(cause, type))
            {
                // _countDown is never cleared, so each bomb starts at most one countdown. A
                // pushing object with CanNotUseTimeBomb moves the bomb without starting one.
                if (_countDown == null && !cause.HasComponent("CanNotUseTimeBomb"))
                {
                    _countDown = StartCoroutine(CountDown());
                }
                return true;
            }
            return false;
        }

        private IEnumerator CountDown()
        {
            PlayEffect(1, Transform);
            var time = Timer;
            // Starting at 1.0 makes the first tick fire on the first frame. With Timer 3 it shows
            // 3, 2 and 1 about a second apart, then breaks out and ignites. With Timer 0 or less
            // it ignites at once, with no dialog.
            var elapsedTime = 1.0f;

            while (true)
            {
                elapsedTime += TimeMgr.GetTimeDelta();

                if (1.0f <= elapsedTime)
                {
                    if (0 < time)
                    {
                        DialogBalloon.Dialog(time.ToString(), false, 1.5f);
                        PlaySound(0);
                    }
                    else
                    {
                        break;
                    }

                    time--;
                    elapsedTime = 0;
                }

                yield return null;
            }

            Ignition(Transform.position);
        }
    }
}
