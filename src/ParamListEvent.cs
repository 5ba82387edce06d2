using System.Collections.Generic;
using UnityEngine;

/// <summary>
    /// 带参数列表的事件
    /// </summary>
    public class ParamListEvent:EventData
    {
        //事件参数
        private List<object> _allParam;

        /// <summary>
        /// The arguments are copied into a new list, so later changes to the caller's array do not
        /// affect the event. A null or empty array gives Count 0.
        /// </summary>
        public ParamListEvent(uint eventType, params object[] paramList)
            : base(0)
        {
            _allParam = new List<object>();
            _eventType = eventType;
            if (paramList != null && paramList.Length > 0)
            {
                int l = paramList.Length;
                for (int i = 0; i < l; i++)
                {
                    _allParam.Add(paramList[i]);
                }
            }
        }

        /// <summary>
        /// get param event by type.be careful the type,it will cause InvalidCastException while type diff to true type 
        /// </summary>
        /// <param name="index"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetParam<T>(int index)
        {
            // An out-of-range index gives null. Casting that to a value type T throws
            // NullReferenceException. A wrong type throws InvalidCastException.
            return (T) this[index];
        }

        public int Count
        {
            get { return _allParam.Count; }
        }

        /// <summary>
        /// if index out bounce,return null
        /// </summary> 
        public object  this[int index]
        {
            get
            {
                // An index out of range returns null instead of throwing.
                if (index >= 0 && index < _allParam.Count)
                {
                    return _allParam[index];
                }
                return null;
            }
        }
    }
