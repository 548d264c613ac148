using System;
using System.Collections;

namespace LORBEREX.Model
{
    /// <summary>
    /// Add notice when queue is empty or add one elements.
    /// </summary>
    public class NoticeQueue : Queue
    {
        //定義兩個事件，當佇列是空的產生QueueEmpty事件，當佇列不是空的產生QueueNotEmpty事件
        private object lockobj = new object();
        public event EventHandler QueueEmpty;
        public event EventHandler QueueNotEmpty;

        /// <summary>
        /// override Enqueue using lock-object for thread-safe.
        /// Trigger QueueIsAdded when add one element.
        /// </summary>
        /// <param name="obj">Object</param>
        public override void Enqueue(object obj)
        {
            // QueueNotEmpty fires only on the change from 0 to 1 items. It is raised inside the
            // lock, so handlers run on the enqueuing thread while the lock is held.
            lock (lockobj)
            {
                int oldCount = this.Count;
                base.Enqueue(obj);
                if (this.Count==1 && oldCount==0)
                {
                    this.QueueIsAdded();
                }
            }
        }

        /// <summary>
        /// override Dequeue using lock-object for thread-safe.
        /// Trigger QueueIsEmpty when queue is empty.
        /// </summary>
        /// <returns></returns>
        public override object Dequeue()
        {
            // An empty queue returns null instead of throwing as the base Queue does. QueueEmpty
            // fires only when the last item is taken out.
            lock (lockobj)
            {
                int oldCount = this.Count;
                if (this.Count < 1)
                {
                    return null;
                }

                //如果取出myQueue之後是空的，那產生QueueEmpty事件
                object o = base.Dequeue();
                if (this.Count < 1 && oldCount == 1)
                {
                    QueueIsEmpty();
                }
                return o;
            }
        }

        /// <summary>
        /// override Clear using lock-object for thread-safe.
        /// </summary>
        public override void Clear()
        {
            // Always raises QueueEmpty, even when the queue was already empty.
            lock (lockobj)
            {
                base.Clear();
                if (this.Count < 1 && QueueEmpty !=null)
                {
                    QueueEmpty(this, new EventArgs());
                }
            }
        }
        
        /// <summary>
        /// Reset Queue always.
        /// </summary>
        public void Reset()
        {
            // Empties the queue without raising any event.
            lock (lockobj)
            {
                base.Clear();
            }
        }

       //當佇列是空的就產生QueueEmpty事件
       private void QueueIsEmpty()
       {
           if (QueueEmpty != null)
           {
               QueueEmpty(this, new EventArgs());
           }
       }

       //當佇列加入第一個item時，產生QueueNotEmpty事件
       public void QueueIsAdded()
       {
           if (QueueNotEmpty != null)
           {
               QueueNotEmpty(this, new EventArgs());
           }
       }
       
    }
}
