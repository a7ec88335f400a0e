namespace MODOEUPDTCREC
{
    public static class CommModule
    {
        /// <summary>
        /// a divided by b, or 0 when b is 0.
        /// </summary>
        public static double Calc_Divide(double a, double b)
        {
            return b == 0 ? 0 : a / b;
        }
    }
}
