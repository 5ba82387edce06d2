///事件数据
    public class EventData : IEventData
    {
        /// <summary>
        /// Read by GetTimeStamp; stays 0 unless a subclass passes a time to the constructor.
        /// </summary>
        protected double _timeStamp;
        /// <summary>
        /// This constructor leaves it at 0. The shown subclasses set it themselves, and
        /// EventManager routes events by this value.
        /// </summary>
        protected uint _eventType;
        
        public EventData(double timeStamp = 0)
        {
            _timeStamp = timeStamp;
        }

        /// <summary>
        /// The base returns null, and only overrides produce a real copy, so callers must handle a
        /// null result.
        /// </summary>
        public virtual IEventData DeepCopy()
        {
            return null;
        }

        public uint GetEventType()
        {
            return _eventType;
        }


        /// <summary>
        /// Unix Time Stamp
        /// </summary>
        /// <returns></returns>
        public double GetTimeStamp()
        {
            return _timeStamp;
        }

        public virtual string GetEventName()
        {
            return "NullEvent";
        }
    }
