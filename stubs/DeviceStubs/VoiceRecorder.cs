// Stands in for the device's VoiceRecorder, the Windows CE voice recorder control
// (\Windows\voicectl.dll) that records a voice note into a WAV file. This machine has no
// microphone: Show writes half a second of silence (8 kHz, 16-bit, mono PCM) to the path.
using System.IO;

namespace PELSANIA.TorreVan.PPC.PPCApp
{
    public class VoiceRecorder
    {
        private const int SAMPLE_RATE = 8000;
        private const short BITS_PER_SAMPLE = 16;
        private const int DATA_BYTES = SAMPLE_RATE * BITS_PER_SAMPLE / 8 / 2;

        private string strWavPath;

        public VoiceRecorder(string wavPath)
        {
            strWavPath = wavPath;
        }

        public void Show()
        {
            using (BinaryWriter objWriter = new BinaryWriter(new FileStream(strWavPath, FileMode.Create, FileAccess.Write)))
            {
                objWriter.Write(new char[] { 'R', 'I', 'F', 'F' });
                objWriter.Write(36 + DATA_BYTES);
                objWriter.Write(new char[] { 'W', 'A', 'V', 'E', 'f', 'm', 't', ' ' });
                objWriter.Write(16);
                objWriter.Write((short)1);
                objWriter.Write((short)1);
                objWriter.Write(SAMPLE_RATE);
                objWriter.Write(SAMPLE_RATE * BITS_PER_SAMPLE / 8);
                objWriter.Write((short)(BITS_PER_SAMPLE / 8));
                objWriter.Write(BITS_PER_SAMPLE);
                objWriter.Write(new char[] { 'd', 'a', 't', 'a' });
                objWriter.Write(DATA_BYTES);
                objWriter.Write(new byte[DATA_BYTES]);
            }
        }
    }
}
