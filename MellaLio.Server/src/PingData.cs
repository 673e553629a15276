/*
 * Pairs a PowerStatus value with a DateTime in two public fields.
 */
using System;

namespace MellaLio.Server
{
    public class PingData
    {
        public PowerStatus Status;
        public DateTime StatusDate;
    }
}
