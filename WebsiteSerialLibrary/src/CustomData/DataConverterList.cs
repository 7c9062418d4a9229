/*
 * Parses, checks and converts lists of "TypeCh:value" tokens and packed byte streams, handing each
 * token or byte run to an IDataConverter from mList, which derived singletons fill in their
 * private constructors. StringToObjects and StringToBytes turn text into objects or bytes;
 * BytesToObjects reads bytes back into objects, and BytesToString joins those objects' strings
 * with commas. ValidString checks each token, then round-trips the whole input through
 * StringToBytes and BytesToString and compares the result with the normalized input. Any failing
 * token or byte run makes the whole call return null or false, never a partial result.
 */
namespace WebsiteSerialLibrary.CustomData
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    using Xenocode.Client.Attributes;

    /// <summary>
    /// This abstract class is the base of all <see cref="DataConverterList"/> this assembly uses.
    /// It has a function in it to return the Singleton instance.
    /// </summary>
    public abstract class DataConverterList
    {
        #region Singleton Instance

        [RenameSymbol(false)]
        protected IDataConverter[] mList;

        // Make a Singleton
        // This function gets the Meaningful instance (One of the derived instances)
        [RenameSymbol(false)]
        public static DataConverterList GetInstance()
        {
            // Returns the serial list even though the Activation list derives from this class;
            // that list is reached through its own Instance field.
            return SerialDataConverterList.Instance;
        }

        #endregion Singleton Instance

        #region Sub-Convenience Functions

        [RenameSymbol(false)]
        public IDataConverter[] List
        {
            get { return mList; }
        }

        [RenameSymbol(false)]
        public bool ValidString(string value)
        {
            StringBuilder buf = new StringBuilder();

            // RemoveEmptyEntries lets runs of separators collapse, so "T:5,  P:2" yields two
            // tokens.
            String[] parts = value.Split(new char[] { ',', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);

            bool ValidAll = true;
            for (int i = 0; i < parts.Length; i++)
            {
                String part = parts[i];

                // buf rebuilds the input joined by single commas, the exact form BytesToString
                // emits, so input separated by spaces or tabs can still pass the final comparison,
                // e.g. "T:5 P:2" becomes "T:5,P:2".
                if (i != 0)
                {
                    buf.Append(',');
                }
                buf.Append(part);

                bool Valid = false;
                foreach (IDataConverter n in mList)
                {
                    // The ':' is part of the prefix, so a token only matches a converter whose
                    // whole TypeCh comes before the colon; a token no converter matches leaves
                    // Valid false.
                    if (part.StartsWith(n.TypeCh + ":"))
                    {
                        Valid = n.ValidString(part);
                        break;
                    }
                }

                ValidAll &= Valid;
                // Stops at the first bad token; ValidAll then stays false and the round trip is
                // skipped.
                if (!ValidAll)
                {
                    break;
                }
            }

            if (ValidAll)// Create Bytes and Convert Back - Verify Equality
            {
                // Now Reconvert it (reverse test).
                byte[] bytes = StringToBytes(value);
                string str = BytesToString(bytes);

                // Passing the per-token checks is not enough: the value must also survive encoding
                // to bytes and decoding back unchanged.
                return (str == buf.ToString());
            }
            return false;
        }

        [RenameSymbol(false)]
        public DataBaseType[] StringToObjects(string value)
        {
            string[] parts = value.Split(new char[] { ',', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);

            bool ValidAll = true;
            List<DataBaseType> objList = new List<DataBaseType>();
            foreach (string p in parts)
            {
                bool Valid = false;
                foreach (IDataConverter n in mList)
                {
                    // This loop does not stop at a match, so every converter whose prefix matches
                    // the token adds an object for it.
                    if (p.StartsWith(n.TypeCh + ":"))
                    {
                        DataBaseType val = n.StringToObject(p);
                        if (val == null)
                        {
                            // One token that its converter cannot parse rejects the whole string.
                            return null;
                        }

                        objList.Add(val);
                        Valid = true;
                    }
                }

                ValidAll &= Valid;
                if (!ValidAll)
                {
                    break;
                }
            }

            if (ValidAll)
            {
                return (objList.ToArray());
            }
            return null;
        }

        [RenameSymbol(false)]
        public byte[] StringToBytes(string value)
        {
            string[] parts = value.Split(new char[] { ',', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);

            bool ValidAll = true;
            List<Byte> byteList = new List<Byte>();
            foreach (string p in parts)
            {
                bool Valid = false;
                foreach (IDataConverter n in mList)
                {
                    if (p.StartsWith(n.TypeCh + ":"))
                    {
                        DataBaseType val = n.StringToObject(p);
                        if (val == null)
                        {
                            return null;
                        }
                        // Token bytes are appended back to back with no separator; each value's
                        // first byte carries its Id, and continuation bits mark where it ends.
                        byteList.AddRange(val.ToBytes());
                        Valid = true;
                    }
                }

                ValidAll &= Valid;
                if (!ValidAll)
                {
                    break;
                }
            }

            if (ValidAll)
            {
                return (byteList.ToArray());
            }
            return null;
        }

        [RenameSymbol(false)]
        public DataBaseType[] BytesToObjects(byte[] bytes)
        {
            int offset = 0;
            bool ValidAll = true;
            List<DataBaseType> objList = new List<DataBaseType>();
            // Each pass decodes one value and moves offset past the bytes it used. An empty array
            // yields an empty result, not null.
            while (offset < bytes.Length)
            {
                bool Valid = false;
                foreach (IDataConverter n in mList)
                {
                    if (n.ValidId(bytes[offset]))
                    {
                        int bytesRead;
                        DataBaseType val = n.BytesToObject(bytes, offset, out bytesRead);
                        // If a converter's Id matches but decoding fails, the next converter gets
                        // the same byte.
                        if (val != null)
                        {
                            objList.Add(val);
                            Valid = true;

                            offset += bytesRead;
                            break;
                        }
                    }
                }

                // A byte that no converter can decode ends parsing and makes the whole result
                // null.
                ValidAll &= Valid;
                if (!ValidAll)
                {
                    break;
                }
            }

            if (ValidAll)
            {
                return (objList.ToArray());
            }
            return null;
        }

        [RenameSymbol(false)]
        public string BytesToString(byte[] bytes)
        {
            DataBaseType[] objs = BytesToObjects(bytes);
            if (objs != null)
            {
                StringBuilder buf = new StringBuilder();
                for (int i = 0; i < objs.Length; i++)
                {
                    if (i != 0)
                    {
                        // Objects are joined with a bare comma, matching the normalized text that
                        // ValidString compares against.
                        buf.Append(",");
                    }
                    buf.Append(objs[i].ToString());
                }
                return buf.ToString();
            }

            return null;
        }
        
        #endregion Sub-Convenience Functions
    }
}
