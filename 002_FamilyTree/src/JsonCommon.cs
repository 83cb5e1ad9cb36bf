/*
 * Extension methods that turn a JSON array of objects into a DataTable with one row per object,
 * using JavaScriptSerializer. The three methods share the same loop and differ only in which keys
 * become columns: the first drops two keys, the other two keep only a fixed set of four. Column
 * types come from the runtime types of the values, and any exception is written to the console and
 * swallowed, so callers get whatever rows were built before the failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Script.Serialization; // 使用需引用System.Web.Extensions.dll

namespace FamilyTree
{
    /// <summary>
    /// Json解析
    /// </summary>
    public static class JsonCommon
    {
        /// <summary>
        /// 解析JSON字符串生成DateTable
        /// </summary>
        /// <param name="json">JSON字符串 数据实体</param>
        /// <returns></returns>
        public static DataTable ToDataTable(this string json)
        {
            // Created outside the try so it is returned, possibly partly filled or empty, even
            // when parsing fails.
            DataTable dt = new DataTable();
            try {
                JavaScriptSerializer jss = new JavaScriptSerializer();
                // Lifts the serializer's default length limit so large responses are not rejected.
                jss.MaxJsonLength = int.MaxValue;    //序列化时用定义的变量最大值代替
                // Each array element must be a JSON object; any other element fails the Dictionary
                // cast below and stops processing.
                ArrayList dic = jss.Deserialize<ArrayList>(json);

                if (dic.Count > 0)
                {
                    foreach (Dictionary<string, object> drow in dic)
                    {
                        // An empty object ends the whole parse, so rows after it are dropped, not
                        // just that element.
                        if (drow.Keys.Count() == 0)
                            return dt; // 为空值

                        // 添加列
                        if (dt.Columns.Count == 0)
                        {
                            // Columns are set once, from the first object that yields any; a null
                            // value there makes GetType throw and leaves an empty table. Example:
                            // [{"Uid":1,"GroupName":"a","Name":"x"}] gives columns Uid (Int32) and
                            // Name (String).
                            foreach (var col in drow.Keys)
                            {
                                if ((col == "UpDate") || (col == "GroupName"))
                                    continue;
                                dt.Columns.Add(col, drow[col].GetType()); // 根据对象类型设置
                            }
                        }
                        // 添加行
                        DataRow newRow = dt.NewRow();

                        // A later object with a key the first lacked throws on newRow[col] and
                        // ends the parse; columns it omits stay DBNull.
                        foreach (var col in drow.Keys)
                        {
                            if ((col == "UpDate") || (col == "GroupName"))
                                continue;
                            newRow[col] = drow[col];
                        }
                        dt.Rows.Add(newRow);

                    }

                }

            }
            catch (Exception ex) {
                // Exceptions are only printed, so an empty table cannot be told apart from a parse
                // failure.
                Console.WriteLine("{0} Exception caught.", ex);
            }

            return dt;
        }

        /// <summary>
        /// 解析JSON字符串生成DateTable
        /// </summary>
        /// <param name="json">JSON字符串 数据实体</param>
        /// <returns></returns>
        public static DataTable OutPrinToDataTable(this string json)
        {
            DataTable dt = new DataTable();
            JavaScriptSerializer jss = new JavaScriptSerializer();
            try
            {
                jss.MaxJsonLength = int.MaxValue;    //序列化时用定义的变量最大值代替
                ArrayList dic = jss.Deserialize<ArrayList>(json);

                if (dic.Count > 0)
                {
                    foreach (Dictionary<string, object> drow in dic)
                    {
                        if (drow.Keys.Count() == 0)
                            return dt; // 为空值

                        // 添加列
                        if (dt.Columns.Count == 0)
                        {
                            foreach (var col in drow.Keys)
                            {
                                // Only Uid, GroupName, JuanName and GenealogyName become columns,
                                // so extra keys in later objects are ignored; one of these four
                                // first appearing after the first object still throws and ends the
                                // parse.
                                if (col == "Uid" || col == "GroupName" || col == "JuanName" || col == "GenealogyName") // 20220514 加入GenealogyName 家谱名称
                                    dt.Columns.Add(col, drow[col].GetType());
                                else
                                    continue;
                            }
                        }
                        // 添加行
                        DataRow newRow = dt.NewRow();

                        foreach (var col in drow.Keys)
                        {
                            if (col == "Uid" || col == "GroupName" || col == "JuanName" || col == "GenealogyName") // 20220514 加入GenealogyName 家谱名称
                                newRow[col] = drow[col];
                            else
                                continue;
                        }
                        dt.Rows.Add(newRow);

                    }

                }

            }
            catch (Exception ex)
            {
                Console.WriteLine("{0} Exception caught.", ex);
            }

            return dt;
        }


        /// <summary>
        /// 20221020解析JSON字符串生成DateTable
        /// </summary>
        /// <param name="json">JSON字符串 数据实体</param>
        /// <returns></returns>
        public static DataTable OutGroupDataTable(this string json)
        {
            DataTable dt = new DataTable();
            JavaScriptSerializer jss = new JavaScriptSerializer();
            try
            {
                jss.MaxJsonLength = int.MaxValue;    //序列化时用定义的变量最大值代替
                ArrayList dic = jss.Deserialize<ArrayList>(json);

                if (dic.Count > 0)
                {
                    foreach (Dictionary<string, object> drow in dic)
                    {
                        if (drow.Keys.Count() == 0)
                            return dt; // 为空值

                        // 添加列
                        if (dt.Columns.Count == 0)
                        {
                            foreach (var col in drow.Keys)
                            {
                                // Same rule as OutPrinToDataTable with the Gid, GroupName,
                                // CreatUid and GroupSummary keys; GroupName is kept here but
                                // dropped by ToDataTable.
                                if (col == "Gid" || col == "GroupName" || col == "CreatUid" || col == "GroupSummary") 
                                    dt.Columns.Add(col, drow[col].GetType());
                                else
                                    continue;
                            }
                        }
                        // 添加行
                        DataRow newRow = dt.NewRow();

                        foreach (var col in drow.Keys)
                        {
                            if (col == "Gid" || col == "GroupName" || col == "CreatUid" || col == "GroupSummary")
                                newRow[col] = drow[col];
                            else
                                continue;
                        }
                        dt.Rows.Add(newRow);

                    }

                }

            }
            catch (Exception ex)
            {
                Console.WriteLine("{0} Exception caught.", ex);
            }

            return dt;
        }

    }
}
