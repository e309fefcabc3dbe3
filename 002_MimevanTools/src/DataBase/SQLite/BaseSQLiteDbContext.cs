/*
 * Maps an entity type T to one SQLite table and runs insert, update, delete, select and count
 * statements against it. The constructor builds the fixed SQL text once from the inherited
 * TableName, PrimaryKeyColumnList and ColumnList. In that text each column appears under its
 * DbColumnName, and its placeholder is "@" plus its ColumnName. Entity-based operations copy
 * property values into a dictionary keyed by ColumnName and bind them as parameters. Where-based
 * operations append the caller's condition text and optional named arguments. Each operation
 * passes a lambda to the session's Invoke, which creates a command on the given connection and
 * logs and rethrows any failure while executing it, and query rows are mapped back into new T
 * instances column by column.
 */
using Mimevan.Tools.Db.Local;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Data.Linq;
using System.Text;
using NLog;

namespace Mimevan.Tools.DataBase.SQLite
{

    //////////////////////////
    /// <summary>
    /// 本地SQLite数据库上下文基类
    /// </summary>
    /////////////////////////
    public class BaseSQLiteDbContext<T> : BaseDbContext<T>, IDbContext<T>, IAppRepository
    {
        /// <summary>
        /// 生成Log对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region 生成SQL字符串模板

        ///////////////////////////////
        // WHERE 子句字符串
        ///////////////////////////////

        /// <summary>
        /// 使用表主键以AND连接的WHERE子句字符串模板 例：where id=@id and ...
        /// </summary>
        private string afterWherePrimaryKeyAndSqlStr;

        /// <summary>
        /// 使用表主键进行WHERE子句字符串模板 例：根据id删除 delete from table_name where id=? or ...
        /// </summary>
        private string afterWherePrimaryKeyOrSqlStr;


        ///////////////////////////////
        // 添加操作字符串
        ///////////////////////////////

        /// <summary>
        /// 添加一条信息中间的部分 例：INSERT INTO TABLE_NAME (ID, COLUMN1, COLUMN2，……) VALUES 
        /// </summary>
        private string insertBeforeAndValuesSqlStr;

        /// <summary>
        /// 添加一条信息后面的部分 例：(@ID, @COLUMN1, @COLUMN2，……)
        /// </summary>
        private string insertAfterValuesSqlStr;

        /// <summary>
        /// 添加一条信息SQL字符串
        /// </summary>
        private string addOneSqlStr;


        ///////////////////////////////
        // 更新操作字符串
        ///////////////////////////////

        /// <summary>
        /// 更新信息前面的部分并包含WHERE 例:UPDATE TABLE_NAME SET COLUMN1=@columnName1, COLUMN2=@columnName2，…… WHERE
        /// </summary>
        private string updateBeforeAndWhereSqlStr;

        /// <summary>
        /// 参照主键更新一条信息SQL
        /// </summary>
        private string updateOneSqlStr;


        ///////////////////////////////
        // 删除操作字符串
        ///////////////////////////////

        /// <summary>
        /// 删除之前的数据部分
        /// </summary>
        private string deleteBeforeWhereSqlStr;

        /// <summary>
        /// 删除之前的数据并包含WHERE
        /// </summary>
        private string deleteBeforeAndWhereSqlStr;

        /// <summary>
        /// 按照主键删除一句信息
        /// </summary>
        private string deleteByPrimaryKeySqlStr;

        /// <summary>
        /// 删除一句信息
        /// </summary>
        private string deleteOneSqlStr;


        ///////////////////////////////
        // 查询操作字符串
        ///////////////////////////////

        /// <summary>
        /// 选中数据之前的部分
        /// </summary>
        private string selectBeforeWhereSqlStr;

        /// <summary>
        /// 选中数据之前的部分并包含WHERE
        /// </summary>
        private string selectBeforeAndWhereSqlStr;

        /// <summary>
        /// 根据主键查询一条信息
        /// </summary>
        private string selectByPrimaryKeySqlStr;


        ///////////////////////////////
        // 统计操作字符串
        ///////////////////////////////

        /// <summary>
        /// 查询行数之前的部分
        /// </summary>
        private string countBeforeWhereSqlStr;

        /// <summary>
        /// 查询行数之前的部分并包含WHERE
        /// </summary>
        private string countBeforeAndWhereSqlStr;

        #endregion

        #region 构造方法

        /// <summary>
        /// 构造方法执行各字段的值
        /// </summary>
        public BaseSQLiteDbContext()
        {
            // The primary-key WHERE text must be built first, because the update, delete and
            // select builders append afterWherePrimaryKeyAndSqlStr to their own text; built later,
            // it would still be null, and they would end in a bare " WHERE ".
            GenerateAfterWherePrimaryKeySqlStr();

            // The remaining builders do not depend on one another; they only read the inherited
            // table and column metadata.
            GenerateInsertSqlStr();
            GenerateUpdateSqlStr();
            GenerateDeleteSqlStr();
            GenerateSelectSqlStr();
            GenerateCountSqlStr();
        }

        /// <summary>
        /// 生成WHERE子句字符串 1进2出子类可以不用再生成
        /// </summary>
        private void GenerateAfterWherePrimaryKeySqlStr()
        {
            // Builds both forms of the key condition in one pass. For keys ID (property id) and
            // CODE (property code), the AND form is "ID = @id AND CODE = @code" and the OR form is
            // "ID = @id OR CODE = @code". With no primary keys, both are empty strings.
            StringBuilder whereAndSb = new StringBuilder();
            StringBuilder whereOrSb = new StringBuilder();
            // Keys are visited in PrimaryKeyColumnList order, which fixes their order in the
            // condition.
            foreach (var pk in PrimaryKeyColumnList)
            {
                // A connector is added only once something is already written, so the first key
                // has no leading AND or OR.
                if (whereAndSb.Length > 0)
                {
                    whereAndSb.Append(" AND ");
                }
                if (whereOrSb.Length > 0)
                {
                    whereOrSb.Append(" OR ");
                }

                // The SQL side uses the database column name and the placeholder uses ColumnName;
                // the operation methods bind parameters as "@" + ColumnName, so the two must stay
                // in step.
                whereAndSb.Append(pk.DbColumnName);
                whereAndSb.Append(" = ");
                whereAndSb.Append("@");
                whereAndSb.Append(pk.ColumnName);

                whereOrSb.Append(pk.DbColumnName);
                whereOrSb.Append(" = ");
                whereOrSb.Append("@");
                whereOrSb.Append(pk.ColumnName);
            }
            afterWherePrimaryKeyAndSqlStr = whereAndSb.ToString();
            afterWherePrimaryKeyOrSqlStr = whereOrSb.ToString();
        }

        /// <summary>
        /// 生成插入操作字符串 1进2出子类可以不用再生成
        /// </summary>
        private void GenerateInsertSqlStr()
        {
            // columnSb and valueSb grow in step. The comma check reads only columnSb but appends
            // to both, so the nth column name always pairs with the nth placeholder.
            StringBuilder columnSb = new StringBuilder();
            StringBuilder valueSb = new StringBuilder();
            foreach (var pk in PrimaryKeyColumnList)
            {
                // Keys the database generates itself (IsDbGenerated) are left out so SQLite
                // assigns them; Add skips the same keys when collecting values, which keeps
                // placeholders and bound parameters matched.
                if (!pk.ColumnAttribute.IsDbGenerated)
                {
                    if (columnSb.Length > 0)
                    {
                        columnSb.Append(", ");
                        valueSb.Append(", ");
                    }
                    columnSb.Append(pk.DbColumnName);
                    valueSb.Append("@" + pk.ColumnName);
                }
            }
            // Example: a generated key ID plus columns NAME/name and AGE/age gives "INSERT INTO T
            // (NAME, AGE) VALUES " and "(@name, @age)".
            foreach (var column in ColumnList)
            {
                if (columnSb.Length > 0)
                {
                    columnSb.Append(", ");
                    valueSb.Append(", ");
                }
                columnSb.Append(column.DbColumnName);
                valueSb.Append("@" + column.ColumnName);
            }
            // With no insertable column at all, the insert fields stay null; Add then collects no
            // values and executes nothing.
            if (columnSb.Length > 0)
            {
                StringBuilder insertBeforeAndValuesSb = new StringBuilder("INSERT INTO ");
                insertBeforeAndValuesSb.Append(this.TableName);
                insertBeforeAndValuesSb.Append(" ");
                insertBeforeAndValuesSb.Append("(");
                insertBeforeAndValuesSb.Append(columnSb.ToString());
                insertBeforeAndValuesSb.Append(") VALUES ");
                insertBeforeAndValuesSqlStr = insertBeforeAndValuesSb.ToString();

                // The column part and the placeholder tuple are stored separately and then joined
                // into addOneSqlStr for a single row.
                StringBuilder insertAfterValuesSb = new StringBuilder();
                insertAfterValuesSb.Append("(");
                insertAfterValuesSb.Append(valueSb.ToString());
                insertAfterValuesSb.Append(")");
                insertAfterValuesSqlStr = insertAfterValuesSb.ToString();

                //////////////////////////////////////
                /// 整理添加一条语句
                /////////////////////////////////////
                addOneSqlStr = insertBeforeAndValuesSqlStr + insertAfterValuesSqlStr;
            }
        }

        /// <summary>
        /// 生成更新操作字符串 1进2出子类可以不用再生成
        /// </summary>
        private void GenerateUpdateSqlStr()
        {
            // Only non-key columns go into SET, because the keys belong in the WHERE part.
            // Example: "UPDATE T SET NAME = @name, AGE = @age WHERE ID = @id".
            StringBuilder columnSb = new StringBuilder();
            foreach (var column in ColumnList)
            {
                if (columnSb.Length > 0)
                {
                    columnSb.Append(", ");
                }
                columnSb.Append(column.DbColumnName);
                // Each SET item is "DbColumnName = @ColumnName", which is the placeholder name
                // Update binds from ColumnList.
                columnSb.Append(" = @" + column.ColumnName);
            }
            // If the table has no non-key columns, updateBeforeAndWhereSqlStr and updateOneSqlStr
            // stay null.
            if (columnSb.Length > 0)
            {
                StringBuilder updateBeforeAndWhereSb = new StringBuilder("UPDATE ");
                updateBeforeAndWhereSb.Append(this.TableName);
                updateBeforeAndWhereSb.Append(" SET ");
                updateBeforeAndWhereSb.Append(columnSb.ToString());
                updateBeforeAndWhereSb.Append(" WHERE ");
                updateBeforeAndWhereSqlStr = updateBeforeAndWhereSb.ToString();

                //////////////////////////////////////
                /// 整理更新一条语句
                /////////////////////////////////////
                updateOneSqlStr = updateBeforeAndWhereSqlStr + afterWherePrimaryKeyAndSqlStr;
            }
        }

        /// <summary>
        /// 生成删除操作字符串 1进2出子类可以不用再生成
        /// </summary>
        private void GenerateDeleteSqlStr()
        {
            // Example for table T with key ID/id: "DELETE FROM T", "DELETE FROM T WHERE " and
            // "DELETE FROM T WHERE ID = @id". The unconditional form serves DeleteAll, and the
            // open WHERE form serves DeleteByWhere.
            deleteBeforeWhereSqlStr = "DELETE FROM " + this.TableName;
            deleteBeforeAndWhereSqlStr = deleteBeforeWhereSqlStr + " WHERE ";

            //////////////////////////////////////
            /// 整理根据主键删除一条语句 根据主键删除
            /////////////////////////////////////
            deleteByPrimaryKeySqlStr = deleteBeforeAndWhereSqlStr + afterWherePrimaryKeyAndSqlStr;

            //////////////////////////////////////
            /// 整理删除一条语句 根据属性参数组和值删除
            /////////////////////////////////////
            deleteOneSqlStr = deleteBeforeAndWhereSqlStr + afterWherePrimaryKeyAndSqlStr;
        }

        /// <summary>
        /// 生成查询操作字符串 1进2出子类可以不用再生成
        /// </summary>
        private void GenerateSelectSqlStr()
        {
            // Keys are selected first and the other columns after them, so the statement names
            // every mapped column and the select methods can look each one up by DbColumnName.
            StringBuilder columnSb = new StringBuilder();
            foreach (var pk in PrimaryKeyColumnList)
            {
                if (columnSb.Length > 0)
                {
                    columnSb.Append(", ");
                }
                columnSb.Append(pk.DbColumnName);
            }
            foreach (var column in ColumnList)
            {
                if (columnSb.Length > 0)
                {
                    columnSb.Append(", ");
                }
                columnSb.Append(column.DbColumnName);
            }
            // With no mapped columns at all, both select prefixes stay null.
            if (columnSb.Length > 0)
            {
                StringBuilder selectBeforeWhereSb = new StringBuilder("SELECT ");
                selectBeforeWhereSb.Append(columnSb.ToString());
                selectBeforeWhereSb.Append(" FROM ");
                selectBeforeWhereSb.Append(this.TableName);
                selectBeforeWhereSqlStr = selectBeforeWhereSb.ToString();
                selectBeforeAndWhereSqlStr = selectBeforeWhereSqlStr + " WHERE ";
            }

            //////////////////////////////////////
            /// 整理查询一条语句
            /////////////////////////////////////
            selectByPrimaryKeySqlStr = selectBeforeAndWhereSqlStr + afterWherePrimaryKeyAndSqlStr;
        }

        /// <summary>
        /// 生成统计操作字符串 1进2出子类可以不用再生成
        /// </summary>
        private void GenerateCountSqlStr()
        {
            // The result is aliased as count because CountByWhere and CountAll read it through
            // reader["count"]. COUNT(1) counts every row of the table or of the filtered set.
            countBeforeWhereSqlStr = "SELECT COUNT(1) AS count FROM " + this.TableName;
            countBeforeAndWhereSqlStr = countBeforeWhereSqlStr + " WHERE ";
        }

        #endregion

        #region IDbContext实现


        #region 添加操作实现

        #region Add

        /// <summary>
        /// 添加一条信息
        /// </summary>
        /// <param name="param">要添加表数据的信息</param>
        public override void Add(T param)
        {
            // Values are collected with the same filter and order as GenerateInsertSqlStr:
            // non-generated keys first, then all columns, keyed by ColumnName. A key and a column
            // sharing a ColumnName would make Dictionary.Add throw ArgumentException.
            Dictionary<string, object> argumentDic = new Dictionary<string, object>();
            foreach (var pk in PrimaryKeyColumnList)
            {
                if (!pk.ColumnAttribute.IsDbGenerated)
                {
                    argumentDic.Add(pk.ColumnName, pk.GetValue(param));
                }
            }
            foreach (var column in ColumnList)
            {
                argumentDic.Add(column.ColumnName, column.GetValue(param));
            }
            // An entity type with nothing to insert runs no statement at all.
            if (argumentDic.Count > 0)
            {
                // Only the statement text is logged, not the parameter values.
                log.Debug("SQL: " + addOneSqlStr);
                int rowNumber = 0;
                ((ISingleConnectionSqlSession)this.SqlSession).Invoke((connection) =>
                {
                    // A fresh command is created per call, and using disposes it once the insert
                    // has run or failed.
                    using (var command = connection.CreateCommand())
                    {
                        try
                        {
                            command.CommandText = addOneSqlStr;
                            foreach (var key in argumentDic.Keys)
                            {
                                // The parameter name is "@" + ColumnName, which matches the
                                // placeholders generated in the constructor.
                                object value = argumentDic[key];
                                ((SQLiteCommand)command).Parameters.AddWithValue("@" + key, value);
                            }
                            // ExecuteNonQuery returns the number of affected rows, normally 1 for
                            // a single-row insert; it is kept only for the debug log below.
                            rowNumber = command.ExecuteNonQuery();
                        }
                        catch (Exception ex)
                        {
                            // Logged here and rethrown with a bare throw, so callers see the
                            // original exception and its stack trace.
                            log.Error(ex);
                            throw;
                        }
                    }
                });
                log.Debug("Insert: " + rowNumber + " Row(s)");
            }
        }

        #endregion

        #region AddRange

        /// <summary>
        /// 添加多条信息
        /// </summary>
        /// <param name="param">要添加的数据信息列表</param>
        public override void AddRange(ICollection<T> param)
        {
            // Each item goes through Add with its own command, so the first item that throws stops
            // the loop and the remaining items are not attempted.
            foreach (var one in param)
            {
                this.Add(one);
            }
        }

        #endregion

        #endregion

        #region 更新操作实现

        #region Update

        /// <summary>
        /// 更新一条数据信息
        /// </summary>
        /// <param name="param">要更新的信息</param>
        public override void Update(T param)
        {
            // Binds every non-key column for SET and every key for WHERE, matching
            // updateOneSqlStr. Unlike UpdateSelective, null property values are bound as well.
            Dictionary<string, object> argumentDic = new Dictionary<string, object>();
            foreach (var column in ColumnList)
            {
                argumentDic.Add(column.ColumnName, column.GetValue(param));
            }
            foreach (var pk in PrimaryKeyColumnList)
            {
                argumentDic.Add(pk.ColumnName, pk.GetValue(param));
            }
            if (argumentDic.Count > 0)
            {
                // updateOneSqlStr was fixed in the constructor, so each call runs the same
                // statement with new values.
                log.Debug("SQL: " + updateOneSqlStr);
                int rowNumber = 0;
                ((ISingleConnectionSqlSession)this.SqlSession).Invoke((connection) =>
                {
                    using (var command = connection.CreateCommand())
                    {
                        try
                        {
                            command.CommandText = updateOneSqlStr;
                            foreach (var key in argumentDic.Keys)
                            {
                                object value = argumentDic[key];
                                ((SQLiteCommand)command).Parameters.AddWithValue("@" + key, value);
                            }
                            // rowNumber is 0 when no row has the given key; it is only logged and
                            // is not reported to the caller.
                            rowNumber = command.ExecuteNonQuery();
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex);
                            throw;
                        }
                    }
                });
                log.Debug("Update: " + rowNumber + " Row(s)");
            }
        }

        /// <summary>
        /// 选择性更新一条数据信息根据主键
        /// </summary>
        /// <param name="param">要更新的信息</param>
        public override void UpdateSelective(T param)
        {
            // Unlike Update, the SET list is built on each call from the non-null property values
            // only. Example: name "A" and age null give "UPDATE T SET NAME = @name WHERE ID =
            // @id".
            Dictionary<string, object> argumentDic = new Dictionary<string, object>();
            StringBuilder columnSb = new StringBuilder();
            foreach (var column in ColumnList)
            {
                var value = column.GetValue(param);
                if (value != null)
                {
                    if (columnSb.Length > 0)
                    {
                        columnSb.Append(", ");
                    }
                    columnSb.Append(column.DbColumnName);
                    columnSb.Append(" = @" + column.ColumnName);
                    argumentDic.Add(column.ColumnName, value);
                }
            }
            // When every column value is null there is nothing to set, and no statement runs.
            if (argumentDic.Count > 0)
            {
                // Key values are added only after the SET part is known. All of them are added,
                // because the WHERE part is the full AND condition over every key.
                foreach (var pk in PrimaryKeyColumnList)
                {
                    argumentDic.Add(pk.ColumnName, pk.GetValue(param));
                }

                StringBuilder updateBeforeAndWhereSb = new StringBuilder("UPDATE ");
                updateBeforeAndWhereSb.Append(this.TableName);
                updateBeforeAndWhereSb.Append(" SET ");
                updateBeforeAndWhereSb.Append(columnSb.ToString());
                updateBeforeAndWhereSb.Append(" WHERE ");
                updateBeforeAndWhereSb.Append(afterWherePrimaryKeyAndSqlStr);
                string sqlStr = updateBeforeAndWhereSb.ToString();

                log.Debug("SQL: " + sqlStr);
                int rowNumber = 0;
                ((ISingleConnectionSqlSession)this.SqlSession).Invoke((connection) =>
                {
                    using (var command = connection.CreateCommand())
                    {
                        try
                        {
                            command.CommandText = sqlStr;
                            foreach (var key in argumentDic.Keys)
                            {
                                object value = argumentDic[key];
                                ((SQLiteCommand)command).Parameters.AddWithValue("@" + key, value);
                            }
                            rowNumber = command.ExecuteNonQuery();
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex);
                            throw;
                        }
                    }
                });
                log.Debug("Update: " + rowNumber + " Row(s)");
            }
        }

        #endregion

        #endregion

        #region 删除操作实现

        #region DeleteByPrimaryKey

        /// <summary>
        /// 根据主键id删除表的一条数据
        /// </summary>
        /// <param name="id">主键</param>
        public override void DeleteByPrimaryKey(object id)
        {
            // The single id is bound to every key placeholder. With one key ID, this runs "DELETE
            // FROM T WHERE ID = @id" with @id set to id; with a composite key, every key column
            // must equal that same value.
            Dictionary<string, object> argumentDic = new Dictionary<string, object>();
            foreach (var pk in PrimaryKeyColumnList)
            {
                argumentDic.Add(pk.ColumnName, id);
            }
            // A table without primary keys runs nothing here.
            if (argumentDic.Count > 0)
            {
                log.Debug("SQL: " + deleteByPrimaryKeySqlStr);
                int rowNumber = 0;
                ((ISingleConnectionSqlSession)this.SqlSession).Invoke((connection) =>
                {
                    using (var command = connection.CreateCommand())
                    {
                        try
                        {
                            command.CommandText = deleteByPrimaryKeySqlStr;
                            foreach (var key in argumentDic.Keys)
                            {
                                object value = argumentDic[key];
                                ((SQLiteCommand)command).Parameters.AddWithValue("@" + key, value);
                            }
                            rowNumber = command.ExecuteNonQuery();
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex);
                            throw;
                        }
                    }
                });
                log.Debug("Delete: " + rowNumber + " Row(s)");
            }
        }

        #endregion

        #region Delete

        /// <summary>
        /// 删除表的一条数据
        /// </summary>
        /// <param name="param">要删除的数据信息</param>
        public override void Delete(T param)
        {
            // Only key values are read from the entity; its other properties play no part in
            // choosing the row.
            Dictionary<string, object> argumentDic = new Dictionary<string, object>();
            foreach (var pk in PrimaryKeyColumnList)
            {
                argumentDic.Add(pk.ColumnName, pk.GetValue(param));
            }
            if (argumentDic.Count > 0)
            {
                // deleteOneSqlStr carries the same AND key condition as deleteByPrimaryKeySqlStr;
                // the two methods differ only in where the key values come from.
                log.Debug("SQL: " + deleteOneSqlStr);
                int rowNumber = 0;
                ((ISingleConnectionSqlSession)this.SqlSession).Invoke((connection) =>
                {
                    using (var command = connection.CreateCommand())
                    {
                        try
                        {
                            command.CommandText = deleteOneSqlStr;
                            foreach (var key in argumentDic.Keys)
                            {
                                object value = argumentDic[key];
                                ((SQLiteCommand)command).Parameters.AddWithValue("@" + key, value);
                            }
                            rowNumber = command.ExecuteNonQuery();
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex);
                            throw;
                        }
                    }
                });
                log.Debug("Delete: " + rowNumber + " Row(s)");
            }
        }

        #endregion

        #region DeleteByWhere

        /// <summary>
        /// 根据条件字段和值删除表的一条数据
        /// </summary>
        /// <param name="param">字段</param>
        public override void DeleteByWhere(string param)
        {
            // Passes no arguments, so the condition text has to carry its values inline.
            DeleteByWhere(param, null);
        }

        /// <summary>
        /// 根据条件删除数据, 条件中的@名称参数取arguments中的值
        /// </summary>
        /// <param name="param">where子句之后的内容</param>
        /// <param name="arguments">参数名(含@)与值</param>
        public void DeleteByWhere(string param, IDictionary<string, object> arguments)
        {
            // The caller's text is appended verbatim after "DELETE FROM T WHERE ". Example: "AGE >
            // @min" with arguments {"@min": 18}.
            StringBuilder sb = new StringBuilder(deleteBeforeAndWhereSqlStr);
            sb.Append(param);
            string sqlStr = sb.ToString();
            log.Debug("SQL: " + sqlStr);
            int rowNumber = 0;
            ((ISingleConnectionSqlSession)this.SqlSession).Invoke((connection) =>
            {
                using (var command = connection.CreateCommand())
                {
                    try
                    {
                        command.CommandText = sqlStr;
                        AddArguments(command, arguments);
                        rowNumber = command.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex);
                        throw;
                    }
                }
            });
            log.Debug("Delete: " + rowNumber + " Row(s)");
        }

        #endregion

        #region Delete

        /// <summary>
        /// 全部删除表的数据
        /// </summary>
        public override void DeleteAll()
        {
            // Runs "DELETE FROM T" with no condition, which removes every row of the table.
            log.Debug("SQL: " + deleteBeforeWhereSqlStr);
            int rowNumber = 0;
            ((ISingleConnectionSqlSession)this.SqlSession).Invoke((connection) =>
            {
                using (var command = connection.CreateCommand())
                {
                    try
                    {
                        command.CommandText = deleteBeforeWhereSqlStr;
                        rowNumber = command.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex);
                        throw;
                    }
                }
            });
            log.Debug("Delete: " + rowNumber + " Row(s)");
        }

        #endregion

        #endregion

        #region 查询操作实现

        #region SelectAll

        /// <summary>
        /// 查询获取全部数据
        /// </summary>
        /// <returns>信息列表</returns>
        public override List<T> SelectAll()
        {
            // The list starts empty and is filled inside the lambda.
            List<T> result = new List<T>();
            log.Debug("SQL: " + selectBeforeWhereSqlStr);
            int rowNumber = 0;
            ((ISingleConnectionSqlSession)this.SqlSession).Invoke(connection =>
            {
                System.Data.IDataReader reader = null;
                using (var command = connection.CreateCommand())
                {
                    try
                    {
                        // Runs the SELECT over every mapped column with no condition.
                        command.CommandText = selectBeforeWhereSqlStr;
                        reader = command.ExecuteReader();
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex);
                        throw;
                    }
                }
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        // Each row becomes a new T created through its parameterless constructor;
                        // Activator.CreateInstance throws if T has none.
                        T data = (T)Activator.CreateInstance(typeof(T));
                        foreach (var pk in PrimaryKeyColumnList)
                        {
                            // Columns are looked up by the same DbColumnName written into the
                            // SELECT list. DBNull values are skipped, so those properties keep
                            // whatever value T's constructor gave them.
                            object value = reader[pk.DbColumnName];
                            if (value != null && value != DBNull.Value)
                            {
                                pk.SetValue(data, value);
                            }
                        }
                        foreach (var column in ColumnList)
                        {
                            object value = reader[column.DbColumnName];
                            if (value != null && value != DBNull.Value)
                            {
                                column.SetValue(data, value);
                            }
                        }
                        result.Add(data);
                    }
                    // The reader is disposed only after every row has been read.
                    reader.Dispose();
                }
                // Records the number of mapped rows for the debug log.
                rowNumber = result.Count;
            });
            log.Debug("Query: " + rowNumber + " Row(s)");
            // No rows yields null rather than an empty list, so callers must check for null.
            if (result.Count > 0)
            {
                return result;
            }
            else
            {
                return null;
            }
        }


        #endregion

        #region SelectByPrimaryKey

        /// <summary>
        /// 根据主键查询数据
        /// </summary>
        /// <param name="id">主键</param>
        /// <returns>信息</returns>
        public override T SelectByPrimaryKey(object id)
        {
            // default(T) is returned when no row matches, which is null for reference types.
            T result = default(T);
            Dictionary<string, object> argumentDic = new Dictionary<string, object>();
            foreach (var pk in PrimaryKeyColumnList)
            {
                // Binds the same way as DeleteByPrimaryKey: the one id fills every key
                // placeholder.
                argumentDic.Add(pk.ColumnName, id);
            }
            if (argumentDic != null)
            {
                log.Debug("SQL: " + selectByPrimaryKeySqlStr);
                int rowNumber = 0;
                ((ISingleConnectionSqlSession)this.SqlSession).Invoke(connection =>
                {
                    System.Data.IDataReader reader = null;
                    using (var command = connection.CreateCommand())
                    {
                        try
                        {
                            command.CommandText = selectByPrimaryKeySqlStr;
                            foreach (var key in argumentDic.Keys)
                            {
                                object value = argumentDic[key];
                                ((SQLiteCommand)command).Parameters.AddWithValue("@" + key, value);
                            }
                            reader = command.ExecuteReader();
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex);
                            throw;
                        }
                    }
                    if (reader != null)
                    {
                        // All matching rows are mapped, but only the first is returned; rowNumber
                        // stays 0 when none matched.
                        List<T> resultList = new List<T>();
                        while (reader.Read())
                        {
                            T data = (T)Activator.CreateInstance(typeof(T));
                            foreach (var pk in PrimaryKeyColumnList)
                            {
                                object value = reader[pk.DbColumnName];
                                if (value != null && value != DBNull.Value)
                                {
                                    pk.SetValue(data, value);
                                }
                            }
                            foreach (var column in ColumnList)
                            {
                                object value = reader[column.DbColumnName];
                                if (value != null && value != DBNull.Value)
                                {
                                    column.SetValue(data, value);
                                }
                            }
                            resultList.Add(data);
                        }
                        reader.Dispose();
                        if (resultList.Count > 0)
                        {
                            rowNumber = resultList.Count;
                            result = resultList[0];
                        }
                    }
                });
                log.Debug("Query: " + rowNumber + " Row(s)");
            }
            return result;
        }

        #endregion

        #region SelectByWhere

        /// <summary>
        /// 根据where条件查询数据
        /// </summary>
        /// <param name="param">where子句之后的内容</param>
        /// <returns>信息列表</returns>
        public override List<T> SelectByWhere(string param)
        {
            // No arguments are bound, so the condition should hold its values inline.
            return SelectByWhere(param, null);
        }

        /// <summary>
        /// 根据where条件查询数据, 条件中的@名称参数取arguments中的值
        /// </summary>
        /// <param name="param">where子句之后的内容</param>
        /// <param name="arguments">参数名(含@)与值</param>
        /// <returns>信息列表</returns>
        public List<T> SelectByWhere(string param, IDictionary<string, object> arguments)
        {
            // Example: param "NAME = @name ORDER BY AGE" with arguments {"@name": "A"} gives
            // "SELECT ID, NAME, AGE FROM T WHERE NAME = @name ORDER BY AGE"; anything after the
            // condition is kept as written.
            StringBuilder sb = new StringBuilder();
            sb.Append(selectBeforeAndWhereSqlStr);
            sb.Append(param);
            string sqlStr = sb.ToString();
            List<T> result = new List<T>();
            log.Debug("SQL: " + sqlStr);
            int rowNumber = 0;
            ((ISingleConnectionSqlSession)this.SqlSession).Invoke(connection =>
            {
                System.Data.IDataReader reader = null;
                using (var command = connection.CreateCommand())
                {
                    try
                    {
                        command.CommandText = sqlStr;
                        AddArguments(command, arguments);
                        reader = command.ExecuteReader();
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex);
                        throw;
                    }
                }
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        // Mapping is the same as in SelectAll. Because the column list is fixed,
                        // param can filter and order rows but cannot change which columns are
                        // read.
                        T data = (T)Activator.CreateInstance(typeof(T));
                        foreach (var pk in PrimaryKeyColumnList)
                        {
                            object value = reader[pk.DbColumnName];
                            if (value != null && value != DBNull.Value)
                            {
                                pk.SetValue(data, value);
                            }
                        }
                        foreach (var column in ColumnList)
                        {
                            object value = reader[column.DbColumnName];
                            if (value != null && value != DBNull.Value)
                            {
                                column.SetValue(data, value);
                            }
                        }
                        result.Add(data);
                    }
                    reader.Dispose();
                }
                rowNumber = result.Count;
            });
            log.Debug("Query: " + rowNumber + " Row(s)");
            // Returns null, not an empty list, when no row matches.
            if (result.Count > 0)
            {
                return result;
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// 根据where条件查询数据取第一条
        /// </summary>
        /// <param name="param">where子句之后的内容</param>
        /// <returns>信息</returns>
        public override T SelectOneByWhere(string param)
        {
            // Uses the overload without arguments and maps every matching row before taking the
            // first; a LIMIT 1 inside param would restrict the query itself.
            List<T> result = this.SelectByWhere(param);
            if (result != null && result.Count > 0)
            {
                return result[0];
            }
            else
            {
                // default(T) covers both a null list and an empty one.
                return default(T);
            }
        }

        #endregion

        #endregion

        #region 统计操作实现

        #region CountByWhere

        /// <summary>
        /// 根据where条件查询统计符合条件的数量进行统计
        /// </summary>
        /// <param name="param">where子句之后的内容</param>
        /// <returns>行数</returns>
        public override int CountByWhere(string param)
        {
            // No arguments are bound, so the condition must carry its values inline.
            return CountByWhere(param, null);
        }

        /// <summary>
        /// 根据where条件统计数量, 条件中的@名称参数取arguments中的值
        /// </summary>
        /// <param name="param">where子句之后的内容</param>
        /// <param name="arguments">参数名(含@)与值</param>
        /// <returns>行数</returns>
        public int CountByWhere(string param, IDictionary<string, object> arguments)
        {
            // Example: param "AGE > 18" gives "SELECT COUNT(1) AS count FROM T WHERE AGE > 18".
            StringBuilder sb = new StringBuilder();
            sb.Append(countBeforeAndWhereSqlStr);
            sb.Append(param);
            string sqlStr = sb.ToString();
            List<object> result = new List<object>();
            log.Debug("SQL: " + sqlStr);
            int rowNumber = 0;
            ((ISingleConnectionSqlSession)this.SqlSession).Invoke(connection =>
            {
                System.Data.IDataReader reader = null;
                using (var command = connection.CreateCommand())
                {
                    try
                    {
                        command.CommandText = sqlStr;
                        AddArguments(command, arguments);
                        reader = command.ExecuteReader();
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex);
                        throw;
                    }
                }
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        // The value is read through the count alias defined in
                        // GenerateCountSqlStr, so renaming either side breaks this lookup.
                        object value = reader["count"];
                        if (value != null)
                        {
                            result.Add(value);
                        }
                    }
                    reader.Dispose();
                }
                // This is the number of result rows read, normally 1, not the count value itself.
                rowNumber = result.Count;
            });
            log.Debug("Count: " + rowNumber + " Row(s)");
            if (result.Count > 0)
            {
                object count = result[0];
                // SQLite returns COUNT as a 64-bit integer; Convert.ToInt32 narrows it and throws
                // OverflowException above int.MaxValue.
                return System.Convert.ToInt32(count);
            }
            else
            {
                // 0 is returned when the reader produced no row.
                return 0;
            }
        }

        #endregion

        #region CountAll

        /// <summary>
        /// 查询统计获取全部数据的行数
        /// </summary>
        /// <returns>行数</returns>
        public override int CountAll()
        {
            // Follows the same steps as CountByWhere, but over "SELECT COUNT(1) AS count FROM T"
            // with no condition.
            List<object> result = new List<object>();
            log.Debug("SQL: " + countBeforeWhereSqlStr);
            int rowNumber = 0;
            ((ISingleConnectionSqlSession)this.SqlSession).Invoke(connection =>
            {
                System.Data.IDataReader reader = null;
                using (var command = connection.CreateCommand())
                {
                    try
                    {
                        command.CommandText = countBeforeWhereSqlStr;
                        reader = command.ExecuteReader();
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex);
                        throw;
                    }
                }
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        object value = reader["count"];
                        if (value != null)
                        {
                            result.Add(value);
                        }
                    }
                    reader.Dispose();
                }
                rowNumber = result.Count;
            });
            log.Debug("Count: " + rowNumber + " Row(s)");
            // Returns the first value read, converted to int, or 0 when nothing was read.
            if (result.Count > 0)
            {
                object count = result[0];
                return System.Convert.ToInt32(count);
            }
            else
            {
                return 0;
            }
        }

        #endregion

        #endregion

        #endregion

        /// <summary>
        /// 把参数值加入命令
        /// </summary>
        private static void AddArguments(System.Data.IDbCommand command, IDictionary<string, object> arguments)
        {
            // A null dictionary adds no parameters, which the single-argument overloads rely on
            // when they pass null.
            if (arguments != null)
            {
                // Keys are used verbatim as parameter names, so callers must include the "@"; the
                // entity-based methods instead build "@" + ColumnName themselves.
                foreach (var argument in arguments)
                {
                    ((SQLiteCommand)command).Parameters.AddWithValue(argument.Key, argument.Value);
                }
            }
        }

    }
}
