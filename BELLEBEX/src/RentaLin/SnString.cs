namespace RentaLin
{
    /// <summary>
    /// Lookup of the library's hidden strings by id. Their resource does not ship, so every id
    /// answers string.Empty.
    /// </summary>
    public static class SnString
    {
        public static string u(int id)
        {
            return string.Empty;
        }
    }
}
