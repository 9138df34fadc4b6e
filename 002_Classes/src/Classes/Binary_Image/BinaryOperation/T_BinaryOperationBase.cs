namespace ImageLib.Classes.Binary_Image.BinaryOperation
{
    public class T_BinaryOperationBase
    {
        public enum BinaryFillterType
        {
            Erode, Dilate,Edge
        }
        public T_BinaryOperationBase()
        {
        }
    }

}
