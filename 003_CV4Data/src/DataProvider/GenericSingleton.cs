namespace CV4.Data.DataProvider
{
    /// <summary>
    /// One shared instance of T, created on first use.
    /// </summary>
    public static class GenericSingleton<T> where T : class, new()
    {
        private static T _instance;

        public static T GetInstance()
        {
            return _instance ?? (_instance = new T());
        }
    }
}
