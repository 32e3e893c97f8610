/*
 * Holds banner entries, each a Name and Code string pair.
 */
using UnityEngine;

public class HeroTrialQuestContainer
{
  public _Banners[] Banners;
  
  public class _Banners
  {
    public string Name;
    public string Code;
  }
}
