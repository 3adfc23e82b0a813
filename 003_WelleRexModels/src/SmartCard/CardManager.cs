/*
 * Keeps one process-wide link to the card terminal layer and turns its insert and remove
 * notifications into events plus a readable card. The private constructor clears the terminal
 * registry, starts the terminal manager and subscribes to its events. The insert handler records
 * the slot that LoadCard later reads, and the remove handler clears it. LoadCard therefore returns
 * a card only between an insert event and the matching remove event.
 */
using System.Linq;
using Subsembly.SmartCard;
using System.Collections;
using WelleRex.Models.SmartCard;

namespace WelleRex.Models.SmartCard
{
    public class CardManager
    {

        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Built by the static field initializer, so the terminal startup in the constructor runs
        /// once per process, before Instance first returns.
        /// </summary>
        private static readonly CardManager _instance = new CardManager();
        /// <summary>
        /// Set by the insert handler and cleared by the remove handler; while it is null, LoadCard
        /// has nothing to read.
        /// </summary>
        private CardTerminalSlot _cardTerminalSlot;

        #region Events
        public event CardTerminalEventHandler InsertedCardEvent ;
        public event CardTerminalEventHandler RemovedCardEvent;
        #endregion

        #region CTOR

        private CardManager() 
        {
            InitializeTerminal();
            CardTerminalManager.Singleton.CardInsertedEvent += new CardTerminalEventHandler(OnCardInsertedEvent);
            CardTerminalManager.Singleton.CardRemovedEvent += new CardTerminalEventHandler(OnCardRemovedEvent);
        } 

        #endregion

        #region Properties
        public static CardManager Instance
        {
            get { return _instance; }
        } 

        /// <summary>
        /// Holds the value returned by the terminal manager's Startup call.
        /// </summary>
        public int ReaderCount { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Revokes every entry in the terminal registry before Startup, then blocks in an empty
        /// loop until StartedUp becomes true. Construction of the singleton therefore does not
        /// finish before the manager reports itself started.
        /// </summary>
        private void InitializeTerminal()
        {
            IEnumerator visitor = CardTerminalRegistry.Singleton.GetEnumerator();
            while (visitor.MoveNext())
            {
                CardTerminalConfig aConfig = (CardTerminalConfig)visitor.Current;
                if (aConfig == null) { continue; }
                CardTerminalRegistry.Singleton.Revoke(aConfig.AssignedName);
            }

            ReaderCount = CardTerminalManager.Singleton.Startup(true);

            while (!CardTerminalManager.Singleton.StartedUp) { };

            logger.Trace("Number of readers: {0}", ReaderCount);

            // Slot names are logged only when Startup reported at least one reader. The label for
            // index 1 differs from the others, and this affects only the log text.
            if (ReaderCount < 1)
            {
                logger.Trace("No card reader found.");
            }
            else
            {
                string[] names = CardTerminalManager.Singleton.GetSlotNames();
                for (int i = 0; i < names.Length; i++)
                {
                    string used = "nicht verwendet";
                    if (i == 1) used = "verwendet";
                    logger.Trace("Leser {0} wird {1}", names[i], used);
                }
            }
        }

        private void OnCardInsertedEvent(object aSender, CardTerminalEventArgs aEventArgs)
        {
            _cardTerminalSlot = aEventArgs.Slot;
            // The slot is stored before subscribers are notified, so a handler that calls LoadCard
            // sees the new slot.
            if (InsertedCardEvent != null) InsertedCardEvent(aSender, aEventArgs);
        }

        private void OnCardRemovedEvent(object aSender, CardTerminalEventArgs aEventArgs)
        {
            _cardTerminalSlot = null;
            // Clearing the slot first means a subscriber that calls LoadCard from here gets null.
            if (RemovedCardEvent != null) RemovedCardEvent(aSender, aEventArgs);
        }

        /// <summary>
        /// Reads the inserted card as an EnterpriseCard. It returns null when no insert event has
        /// been seen, or when the card cannot be activated.
        /// </summary>
        public CardBase LoadCard()
        {
            CardBase card = null;
            if (_cardTerminalSlot == null)
            {
                logger.Warn("CardTerminalSlot is null");
            }
            else
            {
                // The slot recorded by the insert event is read.

                CardActivationResult cardActivationResult;
                // Both processor and memory cards are accepted. The handle is disposed when the
                // using block ends, right after ReadCard, and the early return inside the block
                // still disposes it.
                using (CardHandle cardHandle = _cardTerminalSlot.AcquireCard(CardTypes.ProcessorCards | CardTypes.MemoryCards, out cardActivationResult))
                {
                    // The activation result is logged; the card is read only when activation
                    // succeeded.
                    logger.Info(ProcessActivationResult(cardActivationResult));
                    if (cardActivationResult != CardActivationResult.Success || cardHandle == null) return null;
                    card = new EnterpriseCard(cardHandle);
                    card.ReadCard();
                }
            }
            return card;
        }

        /// <summary>
        /// Maps an activation result to a log message; Failed, FailedResetable and any value not
        /// listed fall through to "N/A".
        /// </summary>
        private string ProcessActivationResult(CardActivationResult cardActivationResult)
        {
            switch (cardActivationResult)
            {
                case CardActivationResult.AutoActivationNotImplemented:
                    return "The card activation process is not implemented";
                case CardActivationResult.Cancel:
                    return "The card activation process was cancelled";
                case CardActivationResult.Failed:
                    break;
                case CardActivationResult.FailedResetable:
                    break;
                case CardActivationResult.InUse:
                    return "The card is currently in use by another program";
                case CardActivationResult.UnsupportedCard:
                    return "This card is not supported";
                case CardActivationResult.UnresponsiveCard:
                    return "The card does not respond";
                case CardActivationResult.NoCard:
                    return "No card inserted";
                case CardActivationResult.Success:
                    return "Success";
            }
            return "N/A";
        } 
        #endregion
    }
}
