using System;
using System.Linq.Expressions;

namespace Core.Helpers
{
    /// <summary>
    /// Name of the member a lambda points at, e.g. MemberName.Of(() => Prova) gives "Prova".
    /// </summary>
    public static class MemberName
    {
        public static string Of<T>(Expression<Func<T>> expressao) =>
            ((MemberExpression)expressao.Body).Member.Name;
    }
}
