///不带参数的事件类，主要为了维护队列事件与事件池对象
    public class SimpleEventData : EventData
    {
        public SimpleEventData(uint eventType, double timeStamp = 0)
            : base(timeStamp)
        {
            _eventType = eventType;
        }

        /// <summary>
        /// Overrides the base, which returns null.
        /// </summary>
        public override IEventData DeepCopy()
        {
            // The copy keeps the type but gets timestamp 0, because the original's time is not
            // passed on.
            return new SimpleEventData(_eventType);
        }

        public override string GetEventName()
        {
            return "SimpleEvent_Type:" + _eventType;
        }
    }
