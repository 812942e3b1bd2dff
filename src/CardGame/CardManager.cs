/*
 * Keeps a pool of reusable card objects cloned from a prefab, plus a timed queue of card actions.
 * Awake publishes this manager in the static cards field and fills the pool with poolSize inactive
 * clones; GetNewCard hands out the first inactive one. Actions run in order from Update, each
 * after its own delay counted from the one before, and isExecutingActions reports whether that
 * countdown is still running.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CardGame
{
    public class CardManager : MonoBehaviour {

        /// <summary>
        /// Set in Awake; the static queue methods and other scripts reach the manager only through
        /// it.
        /// </summary>
        public static CardManager cards;

        public CardInstance poolPrefab;
        protected List<CardInstance> cardPool;
        public int poolSize;

        public List<CardInstance> currentCardPool
        {
            get { return cardPool; }
        }

        public int currentPoolSize
        {
            get { return cardPool.Count; }
        }

        protected List<CardAction> actionQueue;
        protected float actionDelay;

        public bool isExecutingActions
        {
            get { return actionDelay > 0; }
        }
        protected BaseDelegate queueCallback;

        private void Awake()
        {
            cards = this;
            AssembleCardPool();
        }

        void Update()
        {
            CardActionUpdate();
        }

        protected void AssembleCardPool()
        {
            cardPool = new List<CardInstance>();
            for(int i=0; i<poolSize; ++i)
            {
                AddInstanceToPool();
            }
        }

        protected CardInstance AddInstanceToPool()
        {
            // The clone starts inactive so GetNewCard treats it as free, and it is parented under
            // this object.
            GameObject clone = (GameObject)Instantiate(poolPrefab.gameObject, Vector3.zero, Quaternion.identity);
            clone.SetActive(false);
            CardInstance inst = clone.GetComponent<CardInstance>();
            cardPool.Add(inst);
            inst.transform.parent = transform;
            return inst;
        }

        /// <summary>
        /// Scans in pool order and activates the first inactive card; when all are active the pool
        /// grows by one, so poolSize is the starting size, not a limit.
        /// </summary>
        public CardInstance GetNewCard()
        {
            for(int i=0; i<cardPool.Count; ++i)
            {
                if(!cardPool[i].gameObject.activeSelf)
                {
                    cardPool[i].gameObject.SetActive(true);
                    return cardPool[i];
                }           
            }
            CardInstance newCard = AddInstanceToPool();
            newCard.gameObject.SetActive(true);
            return newCard;
        }

        public CardInstance GetCardInPool(int index)
        {
            // Returns null for any index outside 0 to Count - 1.
            if(index >= 0 && index < cardPool.Count)
                return cardPool[index];
            return null;
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////////
        //  ACTIONS
        ////////////////////////////////////////////////////////////////////////////////////////////////////////

        public static void AddActionToQueue(CardAction action)
        {
            // The list is created on first use. The countdown is set only when the queue is empty;
            // later actions' delays are added when their turn comes.
            if(cards.actionQueue == null)
                cards.actionQueue = new List<CardAction>();
            if(cards.actionQueue.Count == 0)
                cards.actionDelay = action.delay;
            cards.actionQueue.Add(action); 
        }

        public static void SetQueueCallback(BaseDelegate callback)
        {
            cards.queueCallback = callback;
        }

        protected void CardActionUpdate()
        {
            if(actionQueue != null && actionQueue.Count > 0)
            {
                actionDelay -= Time.deltaTime;
                // Overshoot carries forward, so several actions can run in one frame. Example:
                // delays 0.5 then 0.2, frame step 0.6: the countdown goes to -0.1, the first
                // action runs, 0.2 is added to give 0.1, and the loop stops.
                while(actionDelay <= 0)
                {
                    actionQueue[0].ExecuteAction();
                    actionQueue.RemoveAt(0);
                    if(actionQueue.Count > 0)
                        actionDelay += actionQueue[0].delay;
                    else
                    {
                        actionDelay = 0;
                        if(queueCallback != null)
                        {
                            // The callback runs once, when the queue empties, and is cleared
                            // before it runs, so each batch has to set it again, and a callback
                            // may set the next batch's.
                            BaseDelegate callback = queueCallback;
                            queueCallback = null;
                            callback();
                        }
                        break;
                    }
                }
            }
        }
    }
}
