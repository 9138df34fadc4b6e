/*
 * Carries a single public Lable reference, which the empty constructor leaves unassigned.
 */
using CompLibViewer.Lib;

namespace CompLibViewer.CompViewer.Lib
{
    public class ConnectorLib
    {
       public Lable lable;

       public ConnectorLib()
       {
       }

    }
}
