namespace FamilyTree.Model
{
    /// <summary>
    /// A genealogy of the user's project as /api/ProjectOutput/GetMyGroupGenealogys lists it (the
    /// export page's volume lists bind GenealogyID and GenealogyName). It is the genealogy's basic
    /// record, JPJCXX.
    /// </summary>
    class GenealogyInfoClass : JPJCXX
    {
    }
}
