/*
 * Holds a tag, two scale strings and three numbers attached to a drawn item, and turns them into
 * one labelled string and back.
 */
using System;

namespace CompLibViewer.Lib
{
   public class DataLib
    {
       public string Tag;
       public string Scale1;
       public string Scale2;
       public double Number1;
       public double Number2;
       public double Number3;
       public DataLib()
       {
            Tag = "";
            Scale1 = "";
            Scale2 = "";
            Number1 = 0;
            Number2 = 0;
            Number3 = 0;
       }
       /// <summary>
       /// Writes each field after its marker, e.g. Tag:=Line Scale1:=mm Scale2:= Number1:=1.41 …;
       /// numbers use the current culture.
       /// </summary>
       public override string ToString()
       {
           return "Tag:="  + Tag + " "+
                  "Scale1:="  + Scale1 + " "+
                  "Scale2:="  + Scale2 + " "+
                  "Number1:=" + Number1.ToString() + " "+
                  "Number2:=" + Number2.ToString() + " "+
                  "Number3:=" + Number3.ToString()
                  ;
       }
       public void Load(string data)
       {
           // Splitting on the markers leaves the text before Tag:= in split[0], so fields start at
           // index 1, and a value that contains a marker shifts the later fields. Missing trailing
           // fields keep their values, and a number that fails to parse becomes 0.
           string[] split = data.Split(new string[] { "Tag:=", "Scale1:=", "Scale2:=", "Number1:=", "Number2:=", "Number3:=" }, StringSplitOptions.None);
           if (split.Length > 1)
               Tag = split[1].Trim();
           if (split.Length > 2)
               Scale1 = split[2].Trim();
           if (split.Length > 3)
               Scale2 = split[3].Trim();
           if (split.Length > 4)
               double.TryParse(split[4].Trim(), out Number1);
           if (split.Length > 5)
               double.TryParse(split[5].Trim(), out Number2);
           if (split.Length > 6)
               double.TryParse(split[6].Trim(), out Number3);

       }
    }
}
