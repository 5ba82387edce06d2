/// <summary>
    /// T为单一事件参数
    /// </summary>
    public class ParamEvent<T> : EventData
    {
        //事件参数
        private T _param;

        public ParamEvent(uint eventType, T param)
            : base(0)
        {
            // Sets the routing type directly. The timestamp stays 0, as passed to the base.
            _eventType = eventType;
            _param = param;
        }

        public T GetParam()
        {
            return _param;
        }
    }
