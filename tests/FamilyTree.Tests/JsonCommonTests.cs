/*
 * Feeds JsonCommon's two converters JSON arrays shaped like the server's Data and checks which
 * columns survive, how many rows come out and the cells read by column name. ToDataTable keeps the
 * genealogy fields but drops GroupName and UpDate. OutPrinToDataTable keeps four output fields,
 * and input that is not a list gives a table with no rows.
 */
using System.Linq;
using FamilyTree;
using Xunit;

namespace FamilyTree.Tests
{
    /// <summary>
    /// MainWindow turns the server's lists into tables with JsonCommon and reads Rows[0] by column.
    /// </summary>
    public class JsonCommonTests
    {
        [Fact]
        public void GenealogyListKeepsItsFieldsButUpDateAndGroupName()
        {
            // the Data of /api/Genealogy/GenealogyALLQueryRight
            string data = @"[
                { ""GenealogyID"": ""JP10001"", ""GenealogyName"": ""颍川陈氏宗谱"", ""GenealogyNameJuan"": ""卷一"", ""GroupId"": 12, ""GroupName"": ""陈氏项目"", ""UpDate"": ""2022-05-14"" },
                { ""GenealogyID"": ""JP10002"", ""GenealogyName"": ""陇西李氏家谱"", ""GenealogyNameJuan"": ""卷一"", ""GroupId"": 13, ""GroupName"": ""李氏项目"", ""UpDate"": """" } ]";

            var table = JsonCommon.ToDataTable(data);

            // Column order is checked too: GroupName and UpDate are left out even though GroupName
            // sits between kept fields in the input.
            Assert.Equal(new[] { "GenealogyID", "GenealogyName", "GenealogyNameJuan", "GroupId" },
                table.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal("颍川陈氏宗谱", table.Rows[0]["GenealogyName"]);
            // Compared through ToString, so the check holds whether the number 12 is stored in the
            // cell as text or as a number.
            Assert.Equal("12", table.Rows[0]["GroupId"].ToString());
        }

        [Fact]
        public void OutputListKeepsOnlyUidGroupJuanAndGenealogyName()
        {
            // the Data of /api/ProjectOutput/ProjectGroupOutputListRight
            string data = @"[ { ""Uid"": 101, ""GroupId"": ""12"", ""GroupName"": ""陈氏项目"", ""JuanName"": ""卷一"", ""GenealogyName"": ""颍川陈氏宗谱"", ""Surname"": ""陈"" } ]";

            var table = JsonCommon.OutPrinToDataTable(data);

            Assert.Equal(new[] { "Uid", "GroupName", "JuanName", "GenealogyName" },
                table.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName));
            Assert.Equal("101", table.Rows[0]["Uid"].ToString());
        }

        [Fact]
        public void AnswerThatIsNotAListGivesAnEmptyTable()
        {
            // A single JSON object and an empty string both give an empty table.
            Assert.Equal(0, JsonCommon.ToDataTable(@"{ ""Result"": 1 }").Rows.Count);
            Assert.Equal(0, JsonCommon.OutPrinToDataTable("").Rows.Count);
        }
    }
}
