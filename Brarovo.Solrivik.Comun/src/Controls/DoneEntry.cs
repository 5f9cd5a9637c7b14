/*
 * A borderless entry whose keyboard return key is set to Search.
 */
namespace Brarovo.Solrivik.Comun.Controls
{
    public class DoneEntry : BorderlessEntry
    {
        public DoneEntry()
        {
            ReturnType = Xamarin.Forms.ReturnType.Search;
        }
    }
}
