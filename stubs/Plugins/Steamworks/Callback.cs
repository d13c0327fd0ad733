// Stand-in for Steamworks.Callback<T> (Steamworks.NET): a handler for one kind of Steam callback; the stand-in raises it (SteamState.Raise).
namespace Steamworks
{
    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        private readonly DispatchDelegate _func;

        public Callback(DispatchDelegate func)
        {
            _func = func;
            StandIn.SteamState.Register(typeof(T), this);
        }

        public static Callback<T> Create(DispatchDelegate func)
        {
            return new Callback<T>(func);
        }

        internal void Dispatch(T param)
        {
            if (_func != null)
            {
                _func(param);
            }
        }
    }
}
