/*
 * Generic repository constrained to types with parameterless constructors; it holds no state or
 * methods.
 */
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;

namespace TelroRo.Repository
{
    public class GenericRepository<T> 
        where T : new()
    {
        public GenericRepository()
        {
        }
    }
}
