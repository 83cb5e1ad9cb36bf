/*
 * These are the data shapes for the book's directory pages. DirectoryJson and DirectoryJsonPerson
 * are what DirectoryTree reads from the directory file with Json.NET. The DirectoryItem subclasses
 * are the rank, DiaoPai and person rows that are grouped into per-page containers.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace AncestryExporter.Model.Tree
{
    public class DirectoryItem : TreeItem
    {
        public int AtPage { get; set; }
    }

    public class DirectoryRankItem : DirectoryItem
    {
        public int Rank { get; set; }
    }

    public class DirectoryPersonItem : DirectoryItem
    {
        public string FirstName { get; set; }
    }

   public class DirectoryDiaopaiItem : DirectoryItem
   {
        public string DiaoPaiInfo { get; set; }
    }

    /// <summary>
    /// This derives straight from TreeItem, not from DirectoryItem, so it can go only into
    /// DirectoryDiaoPaiListSubTree and never into DirectoryPersonSubTree.SubItems.
    /// </summary>
    public class DirectoryListDiaopaiItem : TreeItem
    {
        public string DiaoPaiInfo { get; set; }
        public int AtPage { get; set; }
    }

    /// <summary>
    /// One page of the person directory; SubItems mixes rank, DiaoPai and person rows in reading
    /// order, and PersonIndex is the zero-based page number set by DirectoryTree.
    /// </summary>
    public class DirectoryPersonSubTree : TreeItem
    {
        public List<DirectoryItem> SubItems { get; set; }
        public int PersonIndex { get; set; }
        public DirectoryPersonSubTree()
        {
            SubItems = new List<DirectoryItem>();
        }
    }

    public class DirectoryDiaoPaiListSubTree : TreeItem
    {
        public List<DirectoryListDiaopaiItem> SubItems { get; set; }
        public DirectoryDiaoPaiListSubTree()
        {
            SubItems = new List<DirectoryListDiaopaiItem>();
        }
    }

    public class DirectoryJsonPerson
    {
        public string FirstName { get; set; }
        public int AtPage { get; set; }
        public int Rank { get; set; }
        public bool HasDiaoPai { get; set; }
        public string DiaoPai { get; set; }
    }

    public class DirectoryJson
    {
        public string BookName { get; set; }
        public string RootName { get; set; }
        public string MakeDesc { get; set; }
        public string Temple { get; set; }
        public string VolName { get; set; }
        public List<DirectoryJsonPerson> PersonItemList { get; set; }

        /// <summary>
        /// Json.NET builds the object through this constructor, so a directory file with no
        /// PersonItemList property still yields an empty list rather than null.
        /// </summary>
        public DirectoryJson()
        {
            PersonItemList = new List<DirectoryJsonPerson>();
        }
    }
}
