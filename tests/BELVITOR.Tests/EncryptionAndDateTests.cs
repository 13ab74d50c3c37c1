/*
 * Checks that text encrypted with a password decrypts only with that password, that the drive
 * volume serial is a stable number, and that DateIO formats and parses dates both ways.
 */
using System;
using System.Security.Cryptography;
using BELVITOR;
using Xunit;

namespace BELVITOR.Tests
{
    public class EncryptionAndDateTests
    {
        [Fact]
        public void EncryptedTextIsReadBackOnlyWithTheSamePassword()
        {
            // The password joins a fixed prefix with the volume serial, so decryption needs the
            // same prefix and the same serial.
            string secret = EncryptionIO.EncryptString("<root><status>ok</status></root>;20240102030405", "pw" + FileIO.GetDriveVolumeSerial(null));

            Assert.Equal("<root><status>ok</status></root>;20240102030405", EncryptionIO.DecryptString(secret, "pw" + FileIO.GetDriveVolumeSerial(null)));
            // Text made by EncryptString1 is read by the same DecryptString, so both encryptions
            // share one decryption.
            Assert.Equal("20240102", EncryptionIO.DecryptString(EncryptionIO.EncryptString1("20240102", "serial"), "serial"));
            // A wrong password makes decryption throw instead of returning garbled text.
            Assert.Throws<CryptographicException>(() => EncryptionIO.DecryptString(secret, "other"));
        }

        [Fact]
        public void VolumeSerialIsANumberStableAcrossCalls()
        {
            string serial = FileIO.GetDriveVolumeSerial(null);
            Assert.True(uint.Parse(serial) > 0);
            // On this system the drive letter does not change the serial: null and "D" give the
            // same value.
            Assert.Equal(serial, FileIO.GetDriveVolumeSerial("D"));
        }

        [Fact]
        public void DatesRoundTripInBothFormats()
        {
            DateTime date = new DateTime(2024, 1, 2, 3, 4, 5);

            // Format 2 is fourteen digits, year through second, with no separators.
            Assert.Equal("20240102030405", DateIO.GetDateAsString2(date));
            Assert.Equal(date, DateIO.ConvertStringtoDate2("20240102030405"));
            Assert.Equal(date, DateIO.ConvertStringtoDate1(date.ToString(DateIO.defaultDateTimeFormat)));
            // GetDateAsString1 gives the current time in the format ConvertStringtoDate1 parses,
            // so the round trip lands within five seconds of now.
            Assert.True((DateTime.Now - DateIO.ConvertStringtoDate1(DateIO.GetDateAsString1())).TotalSeconds < 5);
            // Format 2 parsing rejects dashed input with a FormatException.
            Assert.Throws<FormatException>(() => DateIO.ConvertStringtoDate2("2024-01-02"));
        }
    }
}
