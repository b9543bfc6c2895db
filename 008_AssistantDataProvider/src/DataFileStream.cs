/*
 * Reads a file as a series of records, each ended by the eight-byte marker abcd1234. Each
 * readMyLine call returns the next record with the marker removed. It reads one byte at a time
 * from the read-only stream and uses getNewType to track how much of the marker has matched so
 * far. A record is returned only once the full marker is seen. The stream position is then just
 * past the marker, so repeated calls walk the file in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace AssistantDataProvider
{
    public class DataFileStream : FileStream
    {
        /// <summary>
        /// Matcher states, each naming how much of the marker has matched: from none, through abcd,
        /// to the full abcd1234 at EndPos.
        /// </summary>
        private enum EmyLineType
        {
            StartNone,
            StartA,
            StartB,
            StartC,
            StartPos,
            End1,
            End2,
            End3,
            EndPos
        }

        /// <summary>
        /// FileMode.Open requires an existing file; the base constructor throws if the path is
        /// missing.
        /// </summary>
        public DataFileStream(string path)
            : base(path, FileMode.Open, FileAccess.Read)
        {
            
        }

        public byte[] readMyLine()
        {
            EmyLineType readType = EmyLineType.StartNone;
            int data;
            List<byte> line = new List<byte>();

            // Every byte goes into line before matching, marker bytes included, so the marker has
            // to be trimmed once the loop ends.
            while ((data = this.ReadByte()) != -1)
            {
                byte readByte = (byte)data;
                line.Add(readByte);

                readType = getNewType(readType, readByte);

                if (readType == EmyLineType.EndPos)
                {
                    break;
                }
            }

            // If the file ends before a complete marker, the method returns null and drops the
            // trailing bytes it read; an empty file also returns null.
            if (readType != EmyLineType.EndPos)
            {
                return null;
            }

            // The last eight bytes are always the marker. For example, xyabcd1234 puts ten bytes
            // in line, and trimming eight leaves xy. A marker at the very start gives an empty
            // array, not null.
            line.RemoveRange(line.Count() - 8, 8);

            return line.ToArray();
        }

        private EmyLineType getNewType(EmyLineType readType, byte readByte)
        {
            // A state advances only when the byte is the next expected marker character; any other
            // byte falls through to the restart check.
            switch(readType)
            {
                case EmyLineType.StartNone:
                    if (readByte == 'a')
                    {
                        return EmyLineType.StartA;
                    }
                    break;
                case EmyLineType.StartA:
                    if (readByte == 'b')
                    {
                        return EmyLineType.StartB;
                    }
                    break;
                case EmyLineType.StartB:
                    if (readByte == 'c')
                    {
                        return EmyLineType.StartC;
                    }
                    break;
                case EmyLineType.StartC:
                    if (readByte == 'd')
                    {
                        return EmyLineType.StartPos;
                    }
                    break;
                case EmyLineType.StartPos:
                    if (readByte == '1')
                    {
                        return EmyLineType.End1;
                    }
                    break;
                case EmyLineType.End1:
                    if (readByte == '2')
                    {
                        return EmyLineType.End2;
                    }
                    break;
                case EmyLineType.End2:
                    if (readByte == '3')
                    {
                        return EmyLineType.End3;
                    }
                    break;
                case EmyLineType.End3:
                    if (readByte == '4')
                    {
                        return EmyLineType.EndPos;
                    }
                    break;
            }

            // On a mismatch, the byte may begin a new marker. For example, in aabcd1234 the second
            // a fails StartA's test for b, restarts at StartA, and the match still completes.
            if (readByte == 'a')
            {
                return EmyLineType.StartA;
            }
            return EmyLineType.StartNone;
        }

    }
}
