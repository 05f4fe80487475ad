/*
 * Wraps single values (messages, model names, counts, speed, durations and file sizes) in small
 * distinct classes whose only behavior is ToString, so each kind of value has its own type but
 * still prints as plain text. Each class stores its constructor argument in one private field and
 * returns that value's text form; no member changes the field afterwards.
 */
using System;

namespace StringEnum
{
    /// <summary>
    /// string役
    /// </summary>
    // error メッセージ型
    public class error_message
    {
        string m_message;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public error_message(String msg)
        {
            m_message = msg;
        }
        public error_message(System.Exception ex)
        {
            // Only the exception's message text is kept; the exception's type, stack trace and
            // inner exceptions are not stored.
            m_message = ex.Message;
        }
        public override string ToString()
        {
            // Returns null when the instance was built from a null string.
            return m_message;
        }
    }
    // デバイスモデル型
    public class device_model
    {
        string m_model;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dm">モデル名</param>
        public device_model(String dm)
        {
            m_model = dm;
        }
        public override string ToString()
        {
            return m_model;
        }
    }
    // 検出デバイス数型
    public class device_count
    {
        int m_count;
        public device_count(int count)
        {
            m_count = count;
        }
        public override string ToString()
        {
            return m_count.ToString();
        }
    }
    // ファイル数型
    public class file_count
    {
        int m_count;
        public file_count(int count)
        {
            m_count = count;
        }
        public override string ToString()
        {
            return m_count.ToString();
        }
    }
    // リトライ数型
    public class retry_cnt
    {
        int m_count;
        public retry_cnt(int count)
        {
            m_count = count;
        }
        public override string ToString()
        {
            return m_count.ToString();
        }
    }
    public class speed
    {
        int m_speed;
        public speed(int speed)
        {
            m_speed = speed;
        }
        public override string ToString()
        {
            return m_speed.ToString();
        }
    }
    public class duration
    {
        System.Windows.Duration m_Duration;
        public duration(System.TimeSpan ts)
        {
            // The Duration constructor throws ArgumentException for a negative TimeSpan. The
            // special Automatic and Forever values can only come in through the other constructor.
            m_Duration = new System.Windows.Duration(ts);
        }
        public duration(System.Windows.Duration d)
        {
            m_Duration = d;
        }
        public override string ToString()
        {
            // A timed Duration prints as its TimeSpan, so 90 seconds gives "00:01:30", while
            // Automatic and Forever print as those words.
            return m_Duration.ToString();
        }
    }

    // ファイルサイズ型
    public class filesize
    {
        long m_size;
        public filesize(long size)
        {
            m_size = size;
        }
        public override string ToString()
        {
            // The byte count is printed as is, so 1536 gives "1536" with no unit conversion.
            return m_size.ToString();
        }
    }
}
