/*
 * Dispatches events to handlers registered per numeric event type, either at once through
 * TriggerEvent or later through QueueEvent and Update. All handlers for one type are kept as one
 * combined multicast delegate, so they run in the order they were added. Queued events go into one
 * of two lists. Update switches the active index before running the old list, so events queued by
 * handlers during a pass wait for the next Update. With a time limit, events left unrun are moved
 * to the front of the newly active list, ahead of anything queued meanwhile.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

///事件管理，队列中的事件按加入的先后执行
    public class EventManager : IEventMgr
    {
        /// <summary>
        /// Two lists suffice: one is drained by Update while the other collects new events.
        /// </summary>
        private const int MaxEventQueue = 2;

        /// <summary>
        /// An entry can remain with a null value after its last handler is removed, and
        /// EventHaveListener treats that the same as a missing key.
        /// </summary>
        private Dictionary<uint, Action<IEventData>> _listenerMap;

        private List<List<IEventData>> _eventQueueList;
        /// <summary>
        /// The list that QueueEvent and AbortEvent use. Only Update changes it.
        /// </summary>
        private int _activeQueue;

        public EventManager()
        {
            _listenerMap = new Dictionary<uint, Action<IEventData>>();
            _activeQueue = 0;
            _eventQueueList = new List<List<IEventData>>();
            for (int i = 0; i < MaxEventQueue; ++i)
            {
                _eventQueueList.Add(new List<IEventData>());
            }
        }

        /// <summary>
        /// 此类型事件是否有监听者；监听者(eventhandler方法)存在被此类型事件trigger调用到的可能
        /// </summary>
        /// <param name="eventType"></param>
        /// <returns></returns>
        private bool EventHaveListener(uint eventType)
        {
            return _listenerMap.ContainsKey(eventType) && _listenerMap[eventType] != null;
        }

        /**
          * 添加一个监听事件並返回結果
          *eventtype 监听的事件类型
          *eventhandler 事件处理方法
          */
        public bool AddListener(uint eventType, Action<IEventData> eventHandler)
        {
            if (!_listenerMap.ContainsKey(eventType))
            {
                // A null placeholder lets Delegate.Combine below start the chain from nothing.
                _listenerMap.Add(eventType, null);
            }

            var handlers = _listenerMap[eventType];
            if (handlers != null)
            {
                // Delegate equality compares target and method, so the same method on the same
                // object is refused a second time for this type.
                var invokeList = handlers.GetInvocationList();
                if (invokeList != null && invokeList.Length > 0)
                {
                    var invokeCount = invokeList.Length;
                    for (int i = 0; i < invokeCount; i++)
                    {
                        //重复检查
                        if (invokeList[i] == eventHandler)
                        {
                            LogUtils.LogWarning(("AddListener-Repeat Event Handler On Event:" + eventType +
                                                ",Handler:" + eventHandler));
                            return false;
                        }
                    }
                }
            }

            // Combine appends, so the new handler runs after those already registered.
            _listenerMap[eventType] = (Action<IEventData>) Delegate.Combine(_listenerMap[eventType], eventHandler);
            return true;
        }

        /**
         * 移除一个监听事件
         * eventtype 监听的事件类型
         * eventhandler 事件处理方法
         */
        public bool RemoveListener(uint eventType, Action<IEventData> eventHandler)
        {
            if (!_listenerMap.ContainsKey(eventType))
            {
                LogUtils.LogWarning("RemoveListener-No this Event:" + eventType);
                return false;
            }

            // Delegate.Remove drops the last matching occurrence and leaves the chain as it is if
            // the handler is absent, so true is returned either way. Removing the only handler
            // stores null.
            _listenerMap[eventType] = (Action<IEventData>) Delegate.Remove(_listenerMap[eventType], eventHandler);
            return true;
        }

        /// <summary>
        /// 即时执行Handler
        /// </summary>
        /// <param name="eventData"></param>
        /// <returns></returns>
        public bool TriggerEvent(IEventData eventData)
        {
            if (eventData == null)
            {
                LogUtils.LogError("Invalid event in TriggerEvent()");
                return false;
            }
            
            uint type = eventData.GetEventType();
            //先判断是否有监听
            if (!EventHaveListener(type))
            {
                LogUtils.Log("TriggerEvent-No One is listening this Event:" + type);
                return false;
            }
            // Handlers run synchronously in registration order. An exception from one stops the
            // rest and reaches the caller.
            _listenerMap[type].Invoke(eventData);
            return true;
        }

        /// <summary>
        /// 将事件加入队列，并在下次更新是触发
        /// </summary>
        /// <param name="eventData"></param>
        /// <returns></returns>
        public bool QueueEvent(IEventData eventData)
        {
            if (eventData == null)
            {
                LogUtils.LogError("Invalid event in QueueEvent()");
                return false;
            }
             
            uint type = eventData.GetEventType();
            // An event with no listener at queue time is dropped, not stored. Update checks
            // listeners again before running it.
            if (EventHaveListener(type))
            {
                _eventQueueList[_activeQueue].Add(eventData);
                return true;
            }
            LogUtils.LogWarning("SkipEvent No One is listening this Event:" + type);
            return false;
        }

        public bool QueueSimpleEvent(uint eventType)
        {
            // The event is stamped with the current Unix time from DateUtils.
            var evt = new SimpleEventData(eventType, DateUtils.GetUnixStampNow());
            return QueueEvent(evt);
        }


        /// <summary>
        /// 终止时间，是否终止全部此类型的事件
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="allOfType"></param>
        /// <returns></returns>
        public bool AbortEvent(uint eventType, bool allOfType)
        {
            bool success = false;
            // Only the active list is searched, so events an in-progress Update is still running
            // are not reached. True is returned whenever a listener exists, even if nothing was
            // removed.
            if(EventHaveListener(eventType))
            {
                List<IEventData> eventListRef = _eventQueueList[_activeQueue];
                if(allOfType)
                {
                    //remove all events of type
                    eventListRef.RemoveAll((e) => e.GetEventType() == eventType);
                }
                else
                {
                    // Removes only the earliest queued event of this type.
                    ListUtils.RemoveFirstMatch(eventListRef, (e) => e.GetEventType() == eventType );
                }
                success = true;
            }
            return success;
        }

        //参数=0为无限制执行，大于零则执行这么长的毫秒。
        public bool Update(long maxMillis = 0)
        {
            List<IEventData> eventQueueOnActive = _eventQueueList[_activeQueue];
            int count = eventQueueOnActive.Count;
            // Nothing queued: return before switching lists, so the active index stays put.
            if (count <= 0)
            {
                return true;
            }

            // Switching first sends events queued by handlers below into the other list, so they
            // are not run in this pass. With two lists the index alternates 0, 1, 0.
            _activeQueue = (_activeQueue + 1) % MaxEventQueue;
            // The list becoming active was drained by the previous pass, either run or moved out.
            // Clearing it makes sure it starts empty.
            _eventQueueList[_activeQueue].Clear();
            
            // 0 means no limit: closeTime stays long.MaxValue and no stopwatch is started.
            bool needTimer = maxMillis != 0;
            long processTime = 0;
            long closeTime = long.MaxValue;
            Stopwatch watcher=null;
            if (needTimer)//执行定时更新事件逻辑
            {
                closeTime = maxMillis;
                watcher = Stopwatch.StartNew();
            }

            while (eventQueueOnActive.Count > 0)
            {
                var index = 0;
                var eventData = eventQueueOnActive[index];
                // Taking from the front keeps events in the order they were queued.
                eventQueueOnActive.RemoveAt(index);
               
                //先判断是否有监听
                uint type = eventData.GetEventType();
                // Checked again because handlers may have been removed since the event was queued.
                if (EventHaveListener(type))
                {
                    _listenerMap[type].Invoke(eventData);
                }

                if (needTimer)
                {
                    processTime = watcher.ElapsedMilliseconds;
                    // The limit is checked only after an event finishes, so at least one event
                    // runs and a slow handler can overrun. E.g. maxMillis 5 with 3 ms handlers
                    // stops after the second event, at about 6 ms.
                    if (processTime >= closeTime)
                    {
                        break;
                    }
                }
            }

            bool queueProcessed = eventQueueOnActive.Count <= 0;
            if (!queueProcessed)
            {
                // Taking from the back and inserting each at index 0 keeps the leftovers in order,
                // ahead of events queued during this pass. E.g. leftovers C, D plus newly queued E
                // become C, D, E.
                while (eventQueueOnActive.Count > 0)
                {
                    var last = eventQueueOnActive.Count - 1;
                    var e = eventQueueOnActive[last];
                    eventQueueOnActive.RemoveAt(last);
                    _eventQueueList[_activeQueue].Insert(0, e);
                }
            }
            // True means the whole queue ran. False means events were carried over to the next
            // Update.
            return queueProcessed;

        }
    }
