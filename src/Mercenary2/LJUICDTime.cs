/*
 * Base type for the timers that LJUICDTimeManager owns. IsOver decides whether the manager calls
 * OnUpdate, and a new timer has IsOver false, so it runs at once. Start clears IsOver and records
 * the start time, and subclasses put their periodic work in OnUpdate.
 */
using System;

namespace Cymevel.Mercenary2
{
    public class LJUICDTime
    {
        //是否结束标识
        public bool IsOver { get; set; }

        //公共参数信息
        public object UserData { get; set; }

        /// <summary>
        /// 截止时间
        /// </summary>
        protected DateTime deadLineTime;

        /// <summary>
        /// 上次记录时间
        /// </summary>
        protected DateTime lastTime;

        /// <summary>
        /// 在绘制的时间
        /// </summary> 
        protected float deltaTime = 1;

        public delegate void CDTimeUpdateCallBack(object obj);

        public LJUICDTime()
        { }

        /// <summary>
        /// 绘制的计时器
        /// </summary>
        public void SetTimeParam(DateTime time)
        {
            deadLineTime = time;
        }

        /// <summary>
        /// 使停止状态启动
        /// </summary>
        public void Start()
        {
            // Start acts only on a timer that has stopped. Calling it on a running timer leaves
            // lastTime unchanged.
            if (!IsOver)
            {
                return;
            }

            IsOver = false;
            lastTime = LJTime.ServerTime;
        }

        /// <summary>
        /// 同步刷新
        /// </summary>
        public virtual void OnUpdate()
        {

        }
    }
}
