/*
 * Helper routines that clsParse reaches through Connection.Functions. They run WMI queries for the
 * client-info packet and encode a password into scrambled digits plus the list of swaps applied.
 * They also convert little-endian two-byte values and reverse strings for country codes. No method
 * keeps state between calls.
 */
using System;
using System.Management;

namespace SovereignDLL
{
    class clsFunctions
    {
        SovConnection Connection;
        public clsFunctions(SovConnection conn)
        { 
            Connection = conn;
        }

        internal string GetProcessorID()
        {
            string processorID = string.Empty;
            ManagementClass mc = new ManagementClass("Win32_Processor"); 
            ManagementObjectCollection moc = mc.GetInstances();
            // The first instance with a non-empty ProcessorId wins. Convert.ToString turns a null
            // value into an empty string, which lets the next instance supply the ID.
            foreach (ManagementObject mo in moc)
            {
                if (processorID == string.Empty)
                {
                    // only return cpuID for the first core (1 socket), not the number of cores.
                    processorID = Convert.ToString(mo.Properties["ProcessorId"].Value);
                }
            }
            return processorID;
        }

        internal int GetTotalMemoryMB()
        {
            double memcap = 0;
            ObjectQuery winQuery = new ObjectQuery("select * from Win32_PhysicalMemory"); 
            ManagementObjectSearcher searchProcedure = new ManagementObjectSearcher(winQuery);
            ManagementObjectCollection moc = searchProcedure.Get();
            foreach (ManagementObject mo in moc)
            {
                // Capacity is in bytes per module. For example, two 8 GiB modules sum to
                // 17179869184, and dividing by 1048576 gives 16384 MB.
                memcap = memcap + Convert.ToDouble(((mo.GetPropertyValue("Capacity"))));
            }
            return Convert.ToInt32(memcap / 1048576);
        }

        internal string[] Encode(string Text)
        {
            string digits = "";
            for (int i = 0; i < Text.Length; i++)
            {
                // Each character becomes its decimal code padded to three digits, e.g. 'A' (65)
                // gives "065".
                digits += ((int)Text.Substring(i, 1).ToCharArray()[0]).ToString().PadLeft(3, '0');
            }
            string[] code = new string[digits.Length];
            for (int i = 0; i < digits.Length; i++)
            {
                // The last digit of every three-digit group becomes 0, so "065" is carried as
                // "060".
                if ((i % 3) == 2)
                {
                    code[i] = "0";
                }
                else
                {
                    code[i] = digits.Substring(i, 1);
                }
            }
            // Seeded from the tick count, so the swaps differ on each call. Text must be
            // non-empty, since with no digits there is no position 0 to swap.
            Random rand = new Random(Environment.TickCount);

            int HashChance = 20;

            int[] r1 = new int[HashChance];
            int[] r2 = new int[HashChance];

            for (int i = 0; i < HashChance; i++)
            {
                r1[i] = rand.Next(digits.Length);
                r2[i] = rand.Next(digits.Length);
                string temp = code[r1[i]];
                code[r1[i]] = code[r2[i]];
                code[r2[i]] = temp;
            }

            string swaps = "";
            for (int i = 0; i < HashChance; i++)
            {
                // Each swapped index is stored as a character offset by 50, two per swap, giving
                // 40 characters in all; index 0 becomes char 50.
                swaps += ((char)(r1[i] + 50)).ToString() + ((char)(r2[i] + 50)).ToString();
            }

            // now make the code string into a real variable
            digits = "";
            for (int i = 0; i <= code.GetUpperBound(0); i++)
            {
                digits += code[i];
            }

            // now "encrypt" it
            string encoded = "";
            for (int i = 0; i < digits.Length; i++)
            {
                // Digit d becomes the character with code d + 10, so '0' to '9' map to codes 10 to
                // 19.
                encoded = encoded + ((char)(System.Convert.ToInt32(digits.Substring(i, 1)) + 10)).ToString();
            }

            // clsParse sends index 1 (the encoded digits) before index 0 (the swap list).
            return new string[] { swaps, encoded };
        }

        internal int IntFromWORD(string WORD)
        {
            if (WORD.Length < 2)
            {
                return 0;
            } 
            else
            {
                int WORD2 = Convert.ToInt32(Convert.ToChar(WORD.Substring(1, 1)));
                int WORD1 = Convert.ToInt32(Convert.ToChar(WORD.Substring(0, 1)));
                // The first character is the low byte and the second the high byte; characters
                // with codes 1 and 2 give 1 + 2 * 0x100 = 513.
                WORD1 += WORD2 * 0x100;
                return WORD1;
            }
        }

        internal short ShortFromWORD(byte b1, byte b2)
        {
            short WORD1;

            // b2 is the high byte, so b1 = 0x34 and b2 = 0x12 give 0x1234. A b2 of 0x80 or more
            // yields a negative short, e.g. 0xFF, 0xFF gives -1.
            WORD1 = (short)(b2 << 8);
            WORD1 += b1;

            return WORD1;
        }

        char ChrFormat(char CHR)
        {
            // Codes below 32 and from 128 to 158 print as '.'. The byte cast keeps only the low
            // eight bits of the char.
            if ((byte)CHR < 32)
            {
                return '.';
            }
            else if (((byte)CHR > 127) && ((byte)CHR < 159))
            {
                return '.';
            }
            return CHR;
        }

        internal string ReverseString(string data)
        {
            char[] charArray = data.ToCharArray();
            Array.Reverse(charArray);
            return new string(charArray);
        }
    }
}
