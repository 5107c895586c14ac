/*
 * Gathers text received from a serial device in one of two modes set by LineData. In line mode
 * AddData cuts the buffered text at CR or LF and stacks finished lines, and GetData returns only
 * the newest one, reporting how many older ones it dropped; otherwise GetData returns and clears
 * the whole buffer. DataReady reports whether the current mode's store holds anything.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;

namespace Talrora.Device.Serial
{
    class SerialDataCollector : ISerialDataCollector
    {

        /// <summary>
        /// Finished lines, newest on top.
        /// </summary>
        private readonly ConcurrentStack<string> m_LineStack;
        private string m_CollectBuffer;

        public bool LineData { get; set; }
        public bool DataReady
        {
            get
            {
                return (LineData && m_LineStack.Count > 0) ||
                          (!LineData && m_CollectBuffer.Length > 0);
            }
        }

        public SerialDataCollector()
        {
            m_LineStack = new ConcurrentStack<string>();
            m_CollectBuffer = "";
        }

        public void AddData(string data)
        {

            m_CollectBuffer += data;
            if (LineData)
            {
                var control = new[] { '\r', '\n' };

                if (!string.IsNullOrEmpty(m_CollectBuffer))
                {
                    var endWithCr = (control.Contains(m_CollectBuffer[m_CollectBuffer.Length - 1]));

                    // Example: "ab\r\ncd" splits to ["ab","cd"], so "ab" is stacked and "cd" waits
                    // in the buffer for its terminator; "x\r\n" stacks "x" and empties the buffer.
                    var lines = m_CollectBuffer.Split(control, StringSplitOptions.RemoveEmptyEntries);
                    if (lines.Length > 1 || (endWithCr && lines.Length > 0))
                    {
                        if (endWithCr)
                        {
                            m_LineStack.Push(lines[lines.Length - 1]);
                            m_CollectBuffer = "";
                        }
                        else
                        {
                            m_LineStack.Push(lines[lines.Length - 2]);
                            m_CollectBuffer = lines[lines.Length - 1];
                        }
                    }
                }
            }

        }

        public string GetData(out int lostLines)
        {
            string retData = null;
            lostLines = 0;
            if (LineData)
            {
                string line;

                if (m_LineStack.TryPop(out line))
                {
                    // Lines older than the returned one are discarded and counted; null is
                    // returned when none is stacked.
                    lostLines = m_LineStack.Count;
                    m_LineStack.Clear();
                    retData = line;
                }

            }
            else
            {
                retData = m_CollectBuffer;
                m_CollectBuffer = "";
            }

            return retData;
        }



    }

}
