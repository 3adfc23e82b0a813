// Stand-in for the Subsembly.SmartCard reader library (a device): one virtual card reader whose card
// is served from a driver-card download file (.ddd: repeated [file id 2][type 1][length 2][data]),
// named by the environment variable SUBSEMBLY_CARD_DDD. No variable: no reader; a variable naming no
// file: a reader with no card. The card answers SELECT, READ BINARY, PERFORM HASH, PSO COMPUTE
// DIGITAL SIGNATURE and UPDATE BINARY from the file's blocks; the calling code does all the rest.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Subsembly.SmartCard
{
    public delegate void CardTerminalEventHandler(object aSender, CardTerminalEventArgs aEventArgs);

    public class CardTerminalEventArgs : EventArgs
    {
        public CardTerminalEventArgs(CardTerminalSlot slot) { Slot = slot; }
        public CardTerminalSlot Slot { get; private set; }
    }

    public class CardTerminalException : Exception
    {
        public CardTerminalException(string message) : base(message) { }
    }

    [Flags]
    public enum CardTypes { T0 = 1, T1 = 2, ProcessorCards = T0 | T1, MemoryCards = 4 }

    public enum CardActivationResult
    {
        Success, NoCard, Failed, FailedResetable, InUse, UnsupportedCard, UnresponsiveCard, Cancel, AutoActivationNotImplemented
    }

    public class CardTerminalConfig
    {
        public string AssignedName { get; set; }
    }

    /// <summary>Registered reader configurations (none are registered here).</summary>
    public class CardTerminalRegistry : IEnumerable
    {
        public static readonly CardTerminalRegistry Singleton = new CardTerminalRegistry();
        private readonly List<CardTerminalConfig> configs = new List<CardTerminalConfig>();

        public IEnumerator GetEnumerator() { return configs.ToArray().GetEnumerator(); }

        public void Revoke(string assignedName) { configs.RemoveAll(c => c.AssignedName == assignedName); }
    }

    public class CardTerminalManager
    {
        public const string ImageVariable = "SUBSEMBLY_CARD_DDD";
        public static readonly CardTerminalManager Singleton = new CardTerminalManager();
        private CardTerminalSlot[] slots = new CardTerminalSlot[0];

        public event CardTerminalEventHandler CardInsertedEvent;
#pragma warning disable 67 // the virtual card is never pulled out
        public event CardTerminalEventHandler CardRemovedEvent;
#pragma warning restore 67

        public bool StartedUp { get; private set; }

        /// <summary>Looks for the reader, reports an inserted card and returns the number of readers.</summary>
        public int Startup(bool autoRegister)
        {
            string image = Environment.GetEnvironmentVariable(ImageVariable);
            slots = string.IsNullOrEmpty(image) ? new CardTerminalSlot[0] : new[] { new CardTerminalSlot("Virtual Card Reader 0", image) };
            StartedUp = true;
            foreach (CardTerminalSlot slot in slots)
            {
                if (slot.Insert() && CardInsertedEvent != null)
                    CardInsertedEvent(this, new CardTerminalEventArgs(slot));
            }
            return slots.Length;
        }

        public void Shutdown() { StartedUp = false; }

        public string[] GetSlotNames() { return slots.Select(s => s.Name).ToArray(); }

        public CardTerminalSlot[] GetSlots() { return slots.ToArray(); }
    }

    public class CardTerminalSlot
    {
        private readonly string imagePath;
        private VirtualCard card;

        internal CardTerminalSlot(string name, string imagePath)
        {
            Name = name;
            this.imagePath = imagePath;
        }

        public string Name { get; private set; }

        /// <summary>Takes the card from the image file; false when there is none.</summary>
        internal bool Insert()
        {
            card = File.Exists(imagePath) ? VirtualCard.Load(File.ReadAllBytes(imagePath)) : null;
            return card != null;
        }

        public CardHandle AcquireCard(CardTypes cardTypes, out CardActivationResult result)
        {
            if (card == null)
            {
                result = CardActivationResult.NoCard;
                return null;
            }
            card.Reset();
            result = CardActivationResult.Success;
            return new CardHandle(card);
        }
    }

    public class CardHandle : IDisposable
    {
        private readonly VirtualCard card;

        internal CardHandle(VirtualCard card) { this.card = card; }

        public CardResponseAPDU SendCommand(CardCommandAPDU command) { return card.Process(command); }

        public void Reset() { card.Reset(); }

        public CardResponseAPDU UpdateBinary(int offset, byte[] data)
        {
            return SendCommand(new CardCommandAPDU(0x00, 0xD6, (byte)((offset >> 8) & 0xFF), (byte)(offset & 0xFF), data));
        }

        public void Dispose() { }
    }

    public class CardCommandAPDU
    {
        public byte CLA, INS, P1, P2;
        public byte[] Data;

        public CardCommandAPDU(byte cla, byte ins, byte p1, byte p2) : this(cla, ins, p1, p2, null, 0) { }
        public CardCommandAPDU(byte cla, byte ins, byte p1, byte p2, int le) : this(cla, ins, p1, p2, null, le) { }
        public CardCommandAPDU(byte cla, byte ins, byte p1, byte p2, byte[] data) : this(cla, ins, p1, p2, data, 0) { }

        public CardCommandAPDU(byte cla, byte ins, byte p1, byte p2, byte[] data, int le)
        {
            CLA = cla; INS = ins; P1 = p1; P2 = p2; Data = data ?? new byte[0]; Le = le;
        }

        public int Le { get; set; }
    }

    public class CardResponseAPDU
    {
        private readonly byte[] data;

        public CardResponseAPDU(int sw) : this(new byte[0], sw) { }

        public CardResponseAPDU(byte[] data, int sw)
        {
            this.data = data ?? new byte[0];
            SW = sw & 0xFFFF;
        }

        public int SW { get; private set; }
        public byte SW1 { get { return (byte)(SW >> 8); } }
        public byte SW2 { get { return (byte)(SW & 0xFF); } }
        public int Lr { get { return data.Length; } }
        public bool IsSuccessful { get { return SW == 0x9000; } }

        public byte[] GetData() { return (byte[])data.Clone(); }
    }

    /// <summary>A tachograph card (Gen1 application) built from the blocks of a .ddd file.</summary>
    internal class VirtualCard
    {
        private static readonly byte[] TachographAid = { 0xFF, 0x54, 0x41, 0x43, 0x48, 0x4F };
        private static readonly int[] MasterFileEFs = { 0x0002, 0x0005 };
        private readonly Dictionary<int, byte[]> ef = new Dictionary<int, byte[]>();
        private readonly Dictionary<int, byte[]> sig = new Dictionary<int, byte[]>();
        private bool inTachograph;
        private int selected = -1;

        internal static VirtualCard Load(byte[] image)
        {
            VirtualCard card = new VirtualCard();
            int pos = 0;
            while (pos + 5 <= image.Length)
            {
                int fid = (image[pos] << 8) | image[pos + 1];
                int type = image[pos + 2];
                int len = (image[pos + 3] << 8) | image[pos + 4];
                pos += 5;
                if (pos + len > image.Length) break;
                byte[] block = new byte[len];
                Array.Copy(image, pos, block, 0, len);
                pos += len;
                if (type == 0) card.ef[fid] = block;
                else if (type == 1) card.sig[fid] = block;
            }
            return card;
        }

        internal void Reset()
        {
            inTachograph = false;
            selected = -1;
        }

        internal CardResponseAPDU Process(CardCommandAPDU cmd)
        {
            int offset = (cmd.P1 << 8) | cmd.P2;
            if (cmd.CLA == 0x00 && cmd.INS == 0xA4 && cmd.P1 == 0x04)
            {
                if (!cmd.Data.SequenceEqual(TachographAid)) return new CardResponseAPDU(0x6A82);
                inTachograph = true;
                selected = -1;
                return new CardResponseAPDU(0x9000);
            }
            if (cmd.CLA == 0x00 && cmd.INS == 0xA4 && cmd.P1 == 0x02 && cmd.Data.Length == 2)
            {
                int fid = (cmd.Data[0] << 8) | cmd.Data[1];
                if (!ef.ContainsKey(fid) || MasterFileEFs.Contains(fid) == inTachograph) return new CardResponseAPDU(0x6A82);
                selected = fid;
                return new CardResponseAPDU(0x9000);
            }
            if (cmd.CLA == 0x00 && cmd.INS == 0xB0)
            {
                if (selected < 0) return new CardResponseAPDU(0x6986);
                byte[] file = ef[selected];
                if (offset > file.Length) return new CardResponseAPDU(0x6B00);
                int n = Math.Min(cmd.Le, file.Length - offset);
                byte[] answer = new byte[n];
                Array.Copy(file, offset, answer, 0, n);
                return new CardResponseAPDU(answer, n < cmd.Le ? 0x6282 : 0x9000);
            }
            // PERFORM HASH only checks that a file is selected and answers 9000. No hash of the
            // file is computed or kept, unlike on a tachograph card.
            if (cmd.CLA == 0x80 && cmd.INS == 0x2A && cmd.P1 == 0x90 && cmd.P2 == 0x00)
                return new CardResponseAPDU(selected < 0 ? 0x6985 : 0x9000);
            // COMPUTE DIGITAL SIGNATURE hands back the signature block stored in the image for the
            // selected file, or 128 zero bytes when there is none. It does this whatever was
            // hashed before, where a real card signs.
            if (cmd.CLA == 0x00 && cmd.INS == 0x2A && cmd.P1 == 0x9E && cmd.P2 == 0x9A)
            {
                if (selected < 0) return new CardResponseAPDU(0x6985);
                return new CardResponseAPDU(sig.ContainsKey(selected) ? sig[selected] : new byte[128], 0x9000);
            }
            if (cmd.CLA == 0x00 && cmd.INS == 0xD6)
            {
                if (selected < 0) return new CardResponseAPDU(0x6986);
                byte[] file = ef[selected];
                // A write past the end makes the file longer instead of failing as on a card's
                // fixed-size file. The change stays in memory only: the .ddd file is not written
                // and is read again on the next Startup.
                if (offset + cmd.Data.Length > file.Length) Array.Resize(ref file, offset + cmd.Data.Length);
                Array.Copy(cmd.Data, 0, file, offset, cmd.Data.Length);
                ef[selected] = file;
                return new CardResponseAPDU(0x9000);
            }
            return new CardResponseAPDU(0x6D00);
        }
    }
}
