using UnityEngine;
using System.Collections.Generic;

namespace CardGame
{
    public class CardSpot : MonoBehaviour, CardActionTarget
    {
        /// <summary>
        /// Every spot in the scene, filled in Awake and emptied in OnDestroy; the input code
        /// hit-tests against it.
        /// </summary>
        public static List<CardSpot> spots;

        /// <summary>
        /// Collider for main clickable area.
        /// </summary>
        public Collider2D spotCollider;
        /// <summary>
        /// Collider for easy clicking.
        /// </summary>
        public Collider2D spotEasyCollider;

        /// <summary>
        /// Order is bottom to top. The index is each card's stackIndex and sorting order, and it is
        /// rebuilt by UpdateCardStack after every add or remove.
        /// </summary>
        public List<CardInstance> cardStack;
        /// <summary>
        /// How many cards can fit in this stack. Set to less than 1 or equal to remove this constraint.
        /// </summary>
        public int maxStack;
        /// <summary>
        /// Position offset from the previous card in the stack to the next if the card is facing up.
        /// </summary>
        public Vector3 stackingFaceUpOffset;
        /// <summary>
        /// Position offset from the previous card in the stack to the next if the card is facing down.
        /// </summary>
        public Vector3 stackingFaceDownOffset;
        /// <summary>
        /// Rotation offset from the previous card in the stack to the next.
        /// </summary>
        public Vector3 stackingRotationalOffset;

        /// <summary>
        /// The way cards can be added to the deck;.
        /// </summary>
        public enum StackingType { topOnly, any, none };
        public StackingType stackingType;

        public bool pickupFaceUpOnly;
        public bool dropOnFaceUpOnly;
        /// <summary>
        /// For StackingType.any: picking up a card also lifts every card above it.
        /// </summary>
        public bool stackedPickup;

        /// <summary>
        /// True from a successful pick-up until ReleaseInput. While set, the spot refuses new
        /// pick-ups and new cards.
        /// </summary>
        protected bool inputActive;
        protected void Awake()
        {
            if(spots == null)
                spots = new List<CardSpot>();
            spots.Add(this);
        }

        /// <summary>
        /// Runs when the script is removed.
        /// </summary>
        protected void OnDestroy()
        {
            spots.Remove(this);
        }

        /// <summary>
        /// The max height where the cards will "push down" on eachother in world space.
        /// </summary>
        public Vector2 maxHeight;

        /// <summary>
        /// What the base AllowAddingCard returns for every card; subclasses can override the
        /// per-card rule.
        /// </summary>
        public bool defaultAllowPlacing = true;

        /// <summary>
        /// Get the top card in this stack.
        /// </summary>
        /// <returns>Top card.</returns>
        public CardInstance GetTopCard()
        {
            if(cardStack.Count > 0)
                return cardStack[cardStack.Count - 1];
            return null;
        }

        public bool CanAddCard(CardInstance instance)
        {
            if(inputActive)
                return false;
            //Max stack.
            if(maxStack > 0 && cardStack.Count >= maxStack)
                return false;

            // Checked as if the card were the first card of a dropped stack.
            if(!AllowAddingCard(0, instance))
                return false;
            return true;
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////////
        //  STACK FUNCTIONS
        ////////////////////////////////////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Add a card to this stack by applying new z values and sort orders.
        /// </summary>
        /// <param name="instance">Card to add.</param>
        public bool AddCardToStack(CardInstance instance)
        {
            return AddCardToStack(instance, cardStack.Count);
        }
        /// <summary>
        /// Add a card to a specific index in the stack by applying new z values and sort orders.
        /// </summary>
        /// <param name="instance">Card to add.</param>
        /// <param name="index">Index in stack.</param>
        public bool AddCardToStack(CardInstance instance, int index)
        {
            return AddCardToStack(instance, index, false);
        }
        /// <summary>
        /// Add a card to this stack by applying new z values and sort orders.
        /// </summary>
        /// <param name="instance">Card to add.</param>
        public bool AddCardToStack(CardInstance instance, bool force)
        {
            return AddCardToStack(instance, cardStack.Count, force);
        }
        /// <summary>
        /// Add a card to a specific index in the stack by applying new z values and sort orders.
        /// </summary>
        /// <param name="instance">Card to add.</param>
        /// <param name="index">Index in stack.</param>
        public bool AddCardToStack(CardInstance instance, int index, bool force)
        {
            if(!force && !CanAddCard(instance))
                return false;
            // index isn't checked; it must be from 0 to cardStack.Count or Insert throws.
            cardStack.Insert(index, instance);
            CardWasAdded(instance);
            UpdateCardStack();
            return true;
        }

        protected virtual void CardWasAdded(CardInstance instance)
        {

        }

        public virtual void UpdateCardStack()
        {
            Vector3 total = Vector3.zero;
            Vector3 totalRotAdd = Vector3.zero;
            for (int i = 0; i < cardStack.Count; ++i)
            {
                cardStack[i].UpdateCardInStack(i, total, totalRotAdd);
                if (i < cardStack.Count - 1)
                {
                    // Each card's face decides the gap to the next card, so a face-down run packs
                    // tighter than a face-up one. The last card adds no gap.
                    Vector3 offset = cardStack[i].facingUp ? stackingFaceUpOffset : stackingFaceDownOffset;
                    total += Quaternion.Euler(totalRotAdd) * offset;
                    totalRotAdd += stackingRotationalOffset;
                }
            }
            // Each extent is checked against the matching maxHeight axis. A zero limit turns that
            // axis check off.
            float extentY = Mathf.Abs(total.y);
            float extentX = Mathf.Abs(total.x);
            if((maxHeight.y != 0 && extentY > maxHeight.y) || (maxHeight.x != 0 && extentX > maxHeight.x))
            {
                float multY = 1f;
                float multX = 1f;
                if(maxHeight.y != 0 && extentY > maxHeight.y)
                {
                    // Scales every offset evenly. For example, a 6-unit drop with maxHeight.y 3
                    // gives multY 0.5, halving each card's gap.
                    multY = maxHeight.y / extentY;
                }
                if(maxHeight.x != 0 && extentX > maxHeight.x)
                {
                    multX = maxHeight.x / extentX;
                }
                for(int i = 0; i < cardStack.Count; ++i)
                    cardStack[i].MultiplyStackOffset(multY, multX);
            }
        }

        /// <summary>
        /// Remove a card from this stack by remoivng it from the list.
        /// </summary>
        /// <param name="instance">Card to remove.</param>
        public void RemoveCardFromStack(CardInstance instance)
        {
            if(cardStack.Contains(instance))
            {
                cardStack.Remove(instance);
                UpdateCardStack();
            }
        }

        /// <summary>
        /// Get the card component of this target.
        /// </summary>
        /// <returns>Card component.</returns>
        public CardInstance GetTargetCard()
        {
            //Make this return top card just for the sake of things.
            return GetTopCard();
        }

        public virtual bool AllowVisualHoverOver(CardInstance instance)
        {
            if(pickupFaceUpOnly && !instance.facingUp)
                return false;
            if(stackingType == StackingType.topOnly)
            {
                if(instance.stackIndex != cardStack.Count - 1)
                    return false;
            }
            else if(stackingType == StackingType.none)
                return false;
            return true;
        }

        public virtual void ClickSpot(int inputID)
        {
        }

        public virtual void ClickedCardInStack(CardInstance instance)
        {
        }

        /// <summary>
        /// Returns the cards to lift, possibly none. A non-empty result locks the spot with
        /// inputActive until ReleaseInput.
        /// </summary>
        public List<CardInstance> TryPickUpCard(CardInstance instance)
        {
            List<CardInstance> pickUpStack = new List<CardInstance>();
            if(inputActive)
                return pickUpStack;
            if(stackingType == StackingType.none)
                return pickUpStack;
            if(stackingType == StackingType.topOnly)
            {
                if(instance.stackIndex == cardStack.Count - 1)
                {
                    if(!pickupFaceUpOnly || instance.facingUp)
                        pickUpStack.Add(instance);
                }
                if(pickUpStack.Count > 0)
                    inputActive = true;
                return pickUpStack; 
            }
            else if(stackingType == StackingType.any)
            {
                if(!pickupFaceUpOnly || instance.facingUp)
                {
                    pickUpStack.Add(instance);
                    if(stackedPickup)
                    {
                        for(int i = instance.stackIndex + 1; i < cardStack.Count; ++i)
                        {
                            pickUpStack.Add(cardStack[i]);
                        }
                    }
                    if(pickUpStack.Count > 0)
                        inputActive = true;
                    return pickUpStack;
                }
            }

            return pickUpStack;
        }

        public void ReleaseInput()
        {
            inputActive = false;
        }

        public virtual bool AllowCardStackDrop(List<CardInstance> instanceStack)
        {
            // If set, a stack can't drop onto a face-down top card. An empty spot always passes
            // this check.
            if(dropOnFaceUpOnly && cardStack.Count > 0 && !cardStack[cardStack.Count - 1].facingUp)
            {
                return false;
            }
            if(maxStack > 0 && cardStack.Count + instanceStack.Count > maxStack)
            {
                return false;
            }
            for(int i = 0; i < instanceStack.Count; ++i)
            {
                // i is the card's position within the dropped stack, so a subclass can check only
                // the lead card, at 0.
                if(!AllowAddingCard(i, instanceStack[i]))
                    return false;
            }
            return true;
        }

        public virtual bool DropCardStack(List<CardInstance> instanceStack, bool sound)
        {
            // A stack dropped back on the spot it came from is not taken: MoveCardToSpot refuses it.
            if (!AllowCardStackDrop(instanceStack) || instanceStack[0].currentSpot == this)
                return false;
            for (int i = 0; i < instanceStack.Count; ++i)
            {
                instanceStack[i].MoveCardToSpot(this,false, false, sound);
                // Only the first moved card may play the start sound.
                sound = false;
            }
            return true;
        }

        protected virtual bool AllowAddingCard(int index, CardInstance instance)
        {
            return defaultAllowPlacing;
        }

        public void RecallCardsFromInput()
        {
            // Removes these cards from any drag in progress, so they don't stay attached to a
            // pointer when the stack changes.
            for (int i = 0; i < cardStack.Count; ++i)
            {
                CardBaseGame.playerInput.RecallCard(cardStack[i]);
            }
        }
    }


}
