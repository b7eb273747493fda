namespace Interfaces
{
    /// <summary>
    /// Base of all plain data that resources and user data are read from and written to.
    /// </summary>
    public class SerializedData
    {
        public T Cast<T>() where T : SerializedData
        {
            return (T)this;
        }
    }
}
