// Stand-in for WPF's PresentationCore, which Mono lacks: only the Duration
// that StringEnum.duration uses, built from a TimeSpan and shown as its text.
namespace System.Windows
{
    public struct Duration
    {
        TimeSpan m_TimeSpan;

        public Duration(TimeSpan timeSpan)
        {
            m_TimeSpan = timeSpan;
        }

        public override string ToString()
        {
            return m_TimeSpan.ToString();
        }
    }
}
