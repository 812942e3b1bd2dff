/*
 * Turns mouse or touch positions into card hovers, clicks, drags and drops each frame. Update
 * gathers world positions, one for the mouse or one per touch, and ClickingInput either moves a
 * held stack or hit-tests cards and then spots. A card calls PickUpCards once its hold timer runs
 * out, and the picked stack is stored under the input ID. DragCardsToPos then follows the pointer
 * and, on release, drops the stack on the nearest spot that accepts it. The input ID is the touch
 * fingerId on mobile and -1 for the mouse.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CardGame
{
    public class CardPlayerInput : MonoBehaviour
    {
        /////////////////
        // Input
        /////////////////

        /// <summary>
        /// Reference to the player's mouse position.
        /// </summary>
        public Vector2 mousePos;

        //Touches...
        protected List<Vector2> pickupPositions;

        /// <summary>
        /// One dragged stack per input ID; PickUpCards ignores a second pickup for an ID that
        /// already has one.
        /// </summary>
        private Dictionary<int, List<CardInstance>> inputDraggingCards;
        /// <summary>
        /// Rebuilt on each ClickingInput call; pooled cards not in it get HoverOff.
        /// </summary>
        protected List<CardInstance> hoverOver;


        //Dragging Card
        public Vector3 initialDraggingOffset;
        /// <summary>
        /// Used instead of initialDraggingOffset on mobile. Its z becomes the dragged lead card's
        /// depth.
        /// </summary>
        public Vector3 initialDraggingOffsetMobile;
        /// <summary>
        /// Added once per card after the first, so the third card aims at the lead target plus
        /// twice this offset.
        /// </summary>
        public Vector3 draggingStackOffset;
        public float draggingSpeed;
        public float draggingRotationEffect;

        private void Awake()
        {
            hoverOver = new List<CardInstance>();
            inputDraggingCards = new Dictionary<int, List<CardInstance>>();
        }

        private void Update()
        {
            CardInputUpdate();
        }

        /// <summary>
        /// Positions have to be gathered before ClickingInput reads pickupPositions.
        /// </summary>
        protected void CardInputUpdate()
        {
            PlatformType platform = GameUtility.GetPlatform();
            switch(platform)
            {
            case PlatformType.PC:
                PCInput();
                break;

            case PlatformType.Mobile:
                TouchInput();
                break;
            }

            ClickingInput();
        }

        protected void PCInput()
        {
            mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            pickupPositions = new List<Vector2>();
            pickupPositions.Add(mousePos);
        }

        /// <summary>
        /// The list index matches the Input.touches index, which GetInputID and the click checks
        /// rely on.
        /// </summary>
        protected void TouchInput()
        {
            pickupPositions = new List<Vector2>();
            for (int i = 0; i < Input.touches.Length; i++)
            {
                pickupPositions.Add(Camera.main.ScreenToWorldPoint(Input.touches[i].position));
            }
        }

        /// <summary>
        /// Returns the index of the chosen pointer position, or -1. While queued card actions run,
        /// no hover, click or drag is handled.
        /// </summary>
        protected int ClickingInput()
        {
            if (CardManager.cards.isExecutingActions)
                return -1;
            int firstInput = -1;
            hoverOver = new List<CardInstance>();

            for (int p = 0; p < pickupPositions.Count; ++p)
            {
                int id = GetInputID(p);

                // A position that already holds a stack only drags it and does no hit-testing.
                if(inputDraggingCards.ContainsKey(id))
                {
                    DragCardsToPos(p, id);
                }
                else if(!CardBaseGame.baseCardGame.paused)
                {
                    // Passing false selects the main card collider, not the easy one.
                    CardInstance inst = CheckCardCollisionAtPos(CardManager.cards.currentCardPool, pickupPositions[p], false);
                    
                    if(inst != null)
                    {
                        inst.HoverOver();
                        hoverOver.Add(inst);
                        if(firstInput < 0)
                            firstInput = p;

                        if(GetInputClickDown(p))
                        {
                            inst.ClickDownCard(GetInputID(p));
                        }
                    }
                    else
                    {
                        // Spots are tested only when no card is hit. The break skips any later
                        // positions this frame, and firstInput is overwritten: a card hit at
                        // position 0 and a spot hit at position 1 returns 1.
                        CardSpot spot = CheckSpotCollisionAtPos(CardSpot.spots, pickupPositions[p], false);
                        if(spot != null)
                        {
                            if(GetInputClickDown(p))
                                spot.ClickSpot(GetInputID(p));
                            firstInput = p;
                            break;
                        }
                    }
                }
            }

            //Hover off
            for(int i=0; i<CardManager.cards.currentPoolSize; ++i)
            {
                // Inactive pooled cards are included too; HoverOff does nothing unless the card
                // was hovered.
                CardInstance inst = CardManager.cards.GetCardInPool(i);
                if(!hoverOver.Contains(inst))
                    inst.HoverOff();
            }

            return firstInput;
        }

        protected bool GetInputClickDown(int i)
        {
            PlatformType platform = GameUtility.GetPlatform();
            switch(platform)
            {
            case PlatformType.PC:
                return Input.GetMouseButtonDown(0);
            case PlatformType.Mobile:
                // On mobile, i must index the same touch as pickupPositions.
                return Input.touches[i].phase == TouchPhase.Began;
            }

            return false;
        }

        protected bool GetInputClickUp(int i)
        {
            PlatformType platform = GameUtility.GetPlatform();
            switch(platform)
            {
            case PlatformType.PC:
                return Input.GetMouseButtonUp(0);
            case PlatformType.Mobile:
                // A touch the system cancels lets go as a release does.
                return Input.touches[i].phase == TouchPhase.Ended || Input.touches[i].phase == TouchPhase.Canceled;
            }

            return false;
        }

        protected int GetInputID(int i)
        {
            PlatformType platform = GameUtility.GetPlatform();
            if(platform == PlatformType.Mobile)
            {
                // A touch keeps its fingerId across frames, so a drag stays with its finger even
                // if the touch order changes.
                return Input.touches[i].fingerId;
            }
            else
                return -1;
        }

        /// <summary>
        /// Check for a card collision at a point.
        /// </summary>
        /// <param name="position">Position to check for.</param>
        /// <returns>Card at position if it exists.</returns>
        public CardInstance CheckCardCollisionAtPos(List<CardInstance> cards, Vector2 position, bool easy)
        {
            // Among active, clickable cards whose collider holds the point, the one with the
            // highest stackIndex wins; for equal indices the strict test keeps the earlier card.
            // Example: overlapping cards at indices 2 and 5 give 5. Cards being dragged, or still
            // far from their spot outside a double-click window, are not clickable.
            int topZ = int.MinValue;
            CardInstance topCard = null;

            for(int i = 0; i < cards.Count; ++i)
            {
                if(cards[i].gameObject.activeSelf && cards[i].isClickable && cards[i].stackIndex > topZ)
                {
                    Collider2D col = cards[i].cardCollider;
                    if(easy)
                        col = cards[i].cardEasyCollider;
                    if(col.OverlapPoint(position))
                    {
                        topCard = cards[i];
                        topZ = cards[i].stackIndex;
                    }
                }
            }
            return topCard;
        }

        /// <summary>
        /// Check for a spot collision at a point.
        /// </summary>
        /// <param name="position">Position to check for.</param>
        /// <returns>Spot at position if it exists.</returns>
        public CardSpot CheckSpotCollisionAtPos(List<CardSpot> spots, Vector2 position, bool easy)
        {
            // Returns the first spot in list order whose collider holds the point, without any
            // depth ordering.
            for(int i = 0; i < spots.Count; ++i)
            {
                Collider2D col = spots[i].spotCollider;
                if(easy)
                    col = spots[i].spotEasyCollider;
                if(col.OverlapPoint(position))
                {
                    return spots[i];
                }
            }

            return null;
        }

        public void PickUpCards(int inputID, List<CardInstance> pickedUp)
        {
            // The list comes from the card's spot after the hold timer. An empty list, or an input
            // that is already dragging, leaves everything unchanged.
            if(!inputDraggingCards.ContainsKey(inputID) && pickedUp.Count > 0)
            {
                for(int i = 0; i < pickedUp.Count; ++i)
                {
                    // Passing the index lets only the first card play the start-move sound.
                    pickedUp[i].StartDragging(i);
                }
                if(pickedUp.Count > 0)
                    inputDraggingCards.Add(inputID, pickedUp);
            }
        }

        protected void DragCardsToPos(int p, int inputID)
        {
            Vector2 pos = pickupPositions[p];
            List<CardInstance> draggingCards = inputDraggingCards[inputID];
            // While paused the stack stays still, but a release is still handled below.
            if(!CardBaseGame.baseCardGame.paused)
            {
                Vector3 offset = initialDraggingOffset;
                if(GameUtility.GetPlatform() == PlatformType.Mobile)
                    offset = initialDraggingOffsetMobile;
                pos.x += offset.x;
                pos.y += offset.y;

                Vector3 newPos = new Vector3(pos.x, pos.y, offset.z);
                Vector3 rotation = Vector3.zero;
                // Every card gets the same tilt, scaled by the gap between the target x and the
                // lead card's x: effect 2 with a gap of 0.5 gives 1 degree.
                rotation.z = draggingRotationEffect * (pos.x - draggingCards[0].transform.position.x);
                for(int j = 0; j < draggingCards.Count; ++j)
                {
                    // Each frame covers the fraction draggingSpeed * deltaTime of the remaining
                    // distance.
                    draggingCards[j].transform.position = Vector3.Lerp(draggingCards[j].transform.position, newPos, draggingSpeed * Time.deltaTime); 
                    draggingCards[j].transform.rotation = Quaternion.Euler(rotation);
                    newPos += draggingStackOffset;
                }
            }
            if(GetInputClickUp(p))
            {
                // Clears the lock the source spot set in TryPickUpCard, so that spot accepts
                // pickups and cards again.
                draggingCards[0].currentSpot.ReleaseInput();

                //Search for all possible spots dropped on.
                List<CardSpot> possibleSpots = new List<CardSpot>();
                for(int i = 0; i < CardManager.cards.currentCardPool.Count; ++i)
                {
                    CardInstance inst = CardManager.cards.currentCardPool[i];
                    // Candidates include the spot of any pooled card whose easy collider covers
                    // the release point, so dropping onto a card targets its stack.
                    if(!possibleSpots.Contains(inst.currentSpot) && inst.cardEasyCollider.OverlapPoint(pos))
                    {
                        possibleSpots.Add(inst.currentSpot);
                    }
                }
                for(int i = 0; i < CardSpot.spots.Count; ++i)
                {
                    CardSpot spot = CardSpot.spots[i];
                    // Spots without an easy collider are only reached through their cards.
                    if(!possibleSpots.Contains(spot) && spot.spotEasyCollider != null && spot.spotEasyCollider.OverlapPoint(pos))
                    {
                        possibleSpots.Add(spot);
                    }
                }

                //Trim off unable spots.
                for(int i = 0; i < possibleSpots.Count; ++i)
                {
                    if(!possibleSpots[i].AllowCardStackDrop(draggingCards))
                    {
                        // Stepping i back after RemoveAt keeps the next spot from being skipped.
                        possibleSpots.RemoveAt(i);
                        i--;
                    }
                }

                //Find closest spot.
                float distSqr = float.MaxValue;
                // The nearest candidate is found by squared distance to its transform; on a tie
                // the earlier one wins.
                CardSpot closestSpot = null;
                Vector3 pos3d = pos;
                for(int i=0; i < possibleSpots.Count; ++i)
                {
                    float d = (possibleSpots[i].transform.position - pos3d).sqrMagnitude;
                    if(d < distSqr)
                    {
                        distSqr = d;
                        closestSpot = possibleSpots[i];
                    }
                }
                if(closestSpot != null)
                {
                    // A move is counted only when the drop succeeds. Dropping back on the source
                    // spot returns false, so it counts no move.
                    if(closestSpot.DropCardStack(draggingCards, false))
                        CardBaseGame.baseCardGame.moves++;
                }

                //Cleanup
                for(int i = 0; i < draggingCards.Count; ++i)
                {
                    // Runs even when no drop happened. The cards are no longer dragged, so their
                    // motion update glides them back to currentSpot. Index 0 re-arms the end-move
                    // sound.
                    draggingCards[i].EndDragging(i);
                }

                // Frees the ID so the same finger or the mouse can pick up again.
                inputDraggingCards.Remove(inputID);
            }
        }

        /// <summary>
        /// Cancels every drag whose input ID is among this frame's positions, without a drop or a
        /// counted move.
        /// </summary>
        public void RecallAllCards()
        {
            for(int p = 0; p < pickupPositions.Count; ++p)
            {
                int id = GetInputID(p);
                if(inputDraggingCards.ContainsKey(id))
                {
                    List<CardInstance> draggingCards = inputDraggingCards[id];
                    draggingCards[0].currentSpot.ReleaseInput();

                    //Cleanup
                    for(int i = 0; i < draggingCards.Count; ++i)
                    {
                        draggingCards[i].EndDragging(i);
                    }

                    inputDraggingCards.Remove(id);
                }
            }
        }

        public void RecallCard(CardInstance instance)
        {
            for(int p = 0; p < pickupPositions.Count; ++p)
            {
                int id = GetInputID(p);
                if(inputDraggingCards.ContainsKey(id))
                {
                    List<CardInstance> draggingCards = inputDraggingCards[id];
                    // Only the stack that holds this card is changed; its other cards keep
                    // dragging.
                    int index = draggingCards.IndexOf(instance);
                    if(index >= 0)
                    {
                        instance.EndDragging(index);
                        inputDraggingCards[id].Remove(instance);
                        if(inputDraggingCards[id].Count == 0)
                        {
                            // The lock is released and the entry removed only when the last card
                            // has been recalled.
                            instance.currentSpot.ReleaseInput();
                            inputDraggingCards.Remove(id);
                        }
                        break;
                    }
                }
            }
        }


    }
}
