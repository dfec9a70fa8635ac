namespace RB
{
    /// <summary>
    /// A component that runs for a limited time once started: SetData reads RunTime (seconds) from
    /// its component data, and ManagedUpdate stops it when RunTime has run out. A RunTime of 0 runs
    /// until something stops it.
    /// </summary>
    public class CActive : RabbitComponent
    {
        public float RunTime;
        public float ElapsedTime;

        public CActive() { }

        /// <summary>
        /// Only reads the data; the component is started on demand (buffs start themselves).
        /// </summary>
        protected override void InitInternal()
        {
            SetData();
        }

        protected virtual void SetData()
        {
            DataClass.ComponentData data = GameMgr.DataMgr.ComponentDataMgr.GetData(Key);
            RunTime = BRIVETIXUtil.PerMil(data.RunTime);
            ElapsedTime = 0f;
        }

        /// <summary>
        /// The owner's passive components named increaseKey and decreaseKey lengthen and shorten
        /// runTime by their own RunTime; the result is never below 0.
        /// </summary>
        protected float CalcRunTime(string increaseKey, string decreaseKey, float runTime)
        {
            if (Owner.HasComponent(increaseKey))
            {
                runTime += BRIVETIXUtil.PerMil(GameMgr.DataMgr.ComponentDataMgr.GetData(increaseKey).RunTime);
            }

            if (Owner.HasComponent(decreaseKey))
            {
                runTime -= BRIVETIXUtil.PerMil(GameMgr.DataMgr.ComponentDataMgr.GetData(decreaseKey).RunTime);
            }

            return runTime < 0f ? 0f : runTime;
        }

        protected override bool StartInternal()
        {
            ElapsedTime = 0f;
            return true;
        }

        protected override bool StopInternal()
        {
            return true;
        }

        /// <summary>
        /// Runs only while started. The timer restarts at 0 when it stops the component.
        /// </summary>
        public override void ManagedUpdate()
        {
            if (RunTime <= 0f)
            {
                return;
            }

            ElapsedTime += TimeMgr.GetTimeDelta();
            if (RunTime <= ElapsedTime)
            {
                ElapsedTime = 0f;
                Stop();
            }
        }
    }
}
