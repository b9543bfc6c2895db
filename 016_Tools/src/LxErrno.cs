namespace Tools
{
    /// <summary>
    /// Base of every typed result: a result may wrap the result it was made from (its inner errno).
    /// </summary>
    public class LxErrno
    {
        private LxErrno innerErrno;

        public LxErrno(LxErrno errno)
        {
            innerErrno = errno;
        }

        /// <summary>The wrapped result as text, for logs; "null" when there is none.</summary>
        public string InnerErrnoStr
        {
            get { return innerErrno == null ? "null" : innerErrno.ToString(); }
        }
    }
}
