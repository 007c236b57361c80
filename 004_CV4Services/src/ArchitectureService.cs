/*
 * Reports whether the operating system is 64-bit, even when the running process is 32-bit.
 */
using System;

namespace CV4.Services
{
    public class ArchitectureService
    {
        public bool IsOs64Bit()
        {
            return Environment.Is64BitOperatingSystem;
        }
    }
}
