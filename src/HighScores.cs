/*
 * Holds one high-score entry whose setters trim their input: initials to three characters, the
 * identifier to 64, and the score to its low 24 bits (0x1234567 is stored as 0x234567).
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;


public class HighScores
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    public struct HighScoreEntry
    {
        public string Initials
        {
            get { return mInitials; }
            set 
            { 
                // Substring is called on value, so a null value throws instead of being stored.
                mInitials = value.Substring(0, System.Math.Min(value.Length, 3));
            }
        }

        public string PlayerIdentifier
        {
            get { return mPlayerIdentifier; }
            set
            {
                mPlayerIdentifier = value.Substring(0, System.Math.Min(value.Length, 64));
            }
        }

        public uint Score
        {
            get { return mScore; }
            set
            {
                // only 24 bits
                mScore = value & 0x00ffffff;
            }
        }

        string mInitials;
        string mPlayerIdentifier;
        UInt32 mScore;
    };

    /// <summary>
    /// High scores helper methods
    /// </summary>
    public HighScores()
    {
    }
}
