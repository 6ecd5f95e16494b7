/*
 * Abstract base with no members beyond a protected constructor.
 */
namespace Core.Services.Databases
{
    public abstract class BaseServiceDatabase
    {
        protected BaseServiceDatabase()
        {
        }
    }
}
