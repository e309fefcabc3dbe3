/*
 * Disposable generic repository contract for entity type T. It adds one entity or a collection,
 * and updates an entity fully or selectively. Rows can be deleted by primary key, by entity, by a
 * WHERE string or all at once. Selects and counts go by primary key, by WHERE string, or over all
 * rows.
 */
using Mimevan.Tools.Db.Local;
using System;
using System.Collections.Generic;

namespace Mimevan.Tools.DataBase
{
    public interface IDbContext<T> : IAppRepository, IDisposable
    {
        void Add(T param);

        void AddRange(ICollection<T> param);

        void Update(T param);

        void UpdateSelective(T param);

        void DeleteByPrimaryKey(object id);

        void Delete(T param);

        void DeleteByWhere(string param);

        void DeleteAll();

        List<T> SelectAll();

        T SelectByPrimaryKey(object id);

        List<T> SelectByWhere(string param);

        T SelectOneByWhere(string param);

        int CountByWhere(string param);

        int CountAll();
    }
}
