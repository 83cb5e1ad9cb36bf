/*
 * Builds the directory pages of a book from a JSON directory file. GenerateDirectoryData reads the
 * file, copies the book header fields onto the tree, and then appends pages to the shared
 * TreeItems list. The DiaoPai list pages go first and the person list pages second, so that order
 * fixes the page sequence. Each builder walks PersonItemList once and closes a page when its row
 * count reaches the limit set in the directory view settings.
 */
using AncestryExporter.API.DTO;
using AncestryExporter.Configration;
using AncestryExporter.Util;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace AncestryExporter.Model.Tree
{
    class DirectoryTree : Tree, IDrectoryTree
    {
        public double TreeWidth { get; set; }
        public double StartX { get; set; }
        public double EndX { get; set; }

        public DirectoryTree(FTConfig config):base(config)
        {
            TreeItems = new List<TreeItem>();
        }

        public override void GenerateData(AncestryDetailResult ancestryData, AncestrySummaryDto summaryData)
        {
            base.GenerateData(ancestryData, summaryData);
        }

        /// <summary>
        /// An empty or unreadable file leaves the header fields and TreeItems untouched. Otherwise
        /// the two builders must run in this order, because both append to the same TreeItems list.
        /// </summary>
        public override void GenerateDirectoryData(string directoryFilePath)
        {   
            var retVal = FileHelper.ReadFile(directoryFilePath);
            if (string.IsNullOrEmpty(retVal))
                return;
            var directoryJson = JsonConvert.DeserializeObject<DirectoryJson>(retVal);
            FamilyTreeName = directoryJson.BookName;
            MakeDesc = directoryJson.MakeDesc;
            VolName = directoryJson.VolName;
            Temple = directoryJson.Temple;
            BuildDiaopaiListDirectory(directoryJson);
            BuildPersonListDirectory(directoryJson);            
        }

        /// <summary>
        /// Produces one DirectoryPersonSubTree per page. For each person it may add a rank header
        /// row and a DiaoPai row, then always adds the person row.
        /// </summary>
        private void BuildPersonListDirectory(DirectoryJson directoryJson)
        {
            DirectoryRankItem lastItem = null;
            var rowCount = this.Config.ViewSetting.DirectoryViewSetting.PersonListRowCount;
            var subTree = new DirectoryPersonSubTree();
            subTree.PersonIndex = 0;
            var personindex = 0;
            foreach (var personItem in directoryJson.PersonItemList)
            {
                // lastItem carries over across pages, so a page that continues the same rank gets
                // no repeated rank header. A header appears only where the rank changes, or for
                // the first person of all.
                if (lastItem == null|| personItem.Rank!=lastItem.Rank)
                {
                    var directoryRankItem = new DirectoryRankItem();
                    directoryRankItem.Rank = personItem.Rank;
                    directoryRankItem.AtPage = personItem.AtPage;
                    subTree.SubItems.Add(directoryRankItem);
                    lastItem = directoryRankItem;
                }

                if (personItem.HasDiaoPai)
                {
                    var diaopaiItem = new DirectoryDiaopaiItem();
                    diaopaiItem.DiaoPaiInfo = personItem.DiaoPai;
                    diaopaiItem.AtPage = personItem.AtPage;
                    subTree.SubItems.Add(diaopaiItem);
                }

                var directoryPersonItem = new DirectoryPersonItem();
                directoryPersonItem.FirstName = personItem.FirstName;
                directoryPersonItem.AtPage = personItem.AtPage;
                subTree.SubItems.Add(directoryPersonItem);
                // The limit is checked only after all of a person's rows are added, so a page can
                // run past rowCount. For example, with rowCount 10 and 8 rows, a new rank plus
                // DiaoPai plus person gives 11 rows on that page.
                if (subTree.SubItems.Count>= rowCount)
                {
                    personindex++;                    
                    TreeItems.Add(subTree);
                    var tmp = new DirectoryPersonSubTree();
                    tmp.PersonIndex = personindex;
                    subTree = tmp;
                }
            }
            // Adds the page still being filled once the loop ends.
            if (subTree.SubItems.Count < rowCount)
            {
                TreeItems.Add(subTree);
            }

        }

        /// <summary>
        /// Lists every person that has DiaoPai as one row each, split into pages of at most
        /// DiaoPaiListRowCount rows.
        /// </summary>
        private void BuildDiaopaiListDirectory(DirectoryJson directoryJson)
        {
            var subTree = new DirectoryDiaoPaiListSubTree();
            // Only the first DiaoPai page is marked as the directory start; the pages opened later
            // keep the default false.
            subTree.IsDirectoryStart = true;
            var rowCount = this.Config.ViewSetting.DirectoryViewSetting.DiaoPaiListRowCount;
            foreach (var personItem in directoryJson.PersonItemList)
            {
                if (personItem.HasDiaoPai)
                {
                    var diaopaiItem = new DirectoryListDiaopaiItem();
                    diaopaiItem.DiaoPaiInfo = personItem.DiaoPai;
                    diaopaiItem.AtPage = personItem.AtPage;
                    subTree.SubItems.Add(diaopaiItem);
                }

                // This is checked after every person, including those without DiaoPai, but the
                // count can grow only on DiaoPai rows.
                if (subTree.SubItems.Count >= rowCount)
                {
                    TreeItems.Add(subTree);
                    subTree = new DirectoryDiaoPaiListSubTree();
                }
            }
            if (subTree.SubItems.Count < rowCount)
            {
                TreeItems.Add(subTree);
            }
        }
    }
}
