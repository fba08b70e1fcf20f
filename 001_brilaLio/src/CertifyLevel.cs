/*
 * Takes each level's Id from a shared static counter starting at 0 and gives its description a
 * one-based prefix, so the first level gets Id 0 and "1. ".
 */
namespace brilaLio
{
  class CertifyLevel
  {
    public CertifyLevelID Id;
    string Description;
    static int CurrentId;
    public CertifyLevel(string description)
    {
      Id = (CertifyLevelID)CurrentId++;
      Description = CurrentId + ". " + description;
    }
    public override string ToString()
    {
      return Description;
    }
  }
}
