using System;
using System.Globalization;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.Converters
{
    /// <summary>
    /// Shows the options of a content (edit, remove) only to its author: true when the bound
    /// author id is the signed-in user's employee id.
    /// </summary>
    public class AuthorVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var authorId = value as string;
            var userId = Facades.Get<IInetGecoUserService>()?.OwnUser?.EmployeeId;
            return !string.IsNullOrEmpty(authorId) && authorId == userId;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
