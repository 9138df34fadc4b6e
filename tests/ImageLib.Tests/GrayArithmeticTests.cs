/*
 * Tests the per-pixel arithmetic on gray images: GrayMerge combines two equal-sized images,
 * AddDigit2Gray applies one constant, and MultiMerge fuses an array of images by their mean or by
 * gaussian weights. Each expected array is worked out by hand from small images, with results
 * clamped to 0..255.
 */
using ImageLib.Classes.Gray_Image.GrayOperations;
using Xunit;

namespace ImageLib.Tests
{
    public class GrayArithmeticTests
    {
        // I31: every operation of GrayMerge on two known 2x2 images, clamped to 0..255.
        [Fact]
        public void GrayMerge_ComputesEachOperationPerPixel()
        {
            T_Matrix_Gray a = Make.Gray(2, 2, 10, 200, 50, 3);
            T_Matrix_Gray b = Make.Gray(2, 2, 20, 100, 60, 0);
            // Plus clamps the sum: 200 + 100 = 300 reads back as 255.
            Assert.Equal(new byte[] { 30, 255, 110, 3 }, Make.Bytes(T_GrayMerge.GrayMerge(a, b, GrayOperationEnum.Plus)));
            // Mines clamps negative differences to 0, so 10 - 20 gives 0, while 3 - 0 stays 3.
            Assert.Equal(new byte[] { 0, 100, 0, 3 }, Make.Bytes(T_GrayMerge.GrayMerge(a, b, GrayOperationEnum.Mines)));
            Assert.Equal(new byte[] { 200, 255, 255, 0 }, Make.Bytes(T_GrayMerge.GrayMerge(a, b, GrayOperationEnum.Multiply)));
            // Divide drops the fraction, so 50 / 60 gives 0 rather than 1, and the zero divisor in
            // 3 / 0 also yields 0.
            Assert.Equal(new byte[] { 0, 2, 0, 0 }, Make.Bytes(T_GrayMerge.GrayMerge(a, b, GrayOperationEnum.Divide)));
            // Mean rounds the half upward here: (3 + 0) / 2 = 1.5 gives 2.
            Assert.Equal(new byte[] { 15, 150, 55, 2 }, Make.Bytes(T_GrayMerge.GrayMerge(a, b, GrayOperationEnum.Mean)));
            // Invers uses only the first image: 255 - 10 = 245 and 255 - 3 = 252.
            Assert.Equal(new byte[] { 245, 55, 205, 252 }, Make.Bytes(T_GrayMerge.GrayMerge(a, b, GrayOperationEnum.Invers)));
            // images of different sizes are refused
            Assert.Null(T_GrayMerge.GrayMerge(a, Make.Gray(3, 1), GrayOperationEnum.Plus));
        }

        // I32: a constant added, subtracted, multiplied, divided, rounded and clamped; names are case-blind.
        [Fact]
        public void AddDigit2Gray_AppliesTheConstantToEveryPixel()
        {
            T_Matrix_Gray g = Make.Gray(2, 2, 10, 100, 250, 3);
            Assert.Equal(new byte[] { 20, 110, 255, 13 }, Make.Bytes(T_AddDigit2Gray.AddDigit2Gray(g, "Plus", 10)));
            // The name is matched with surrounding spaces ignored and regardless of case.
            Assert.Equal(new byte[] { 0, 80, 230, 0 }, Make.Bytes(T_AddDigit2Gray.AddDigit2Gray(g, " mines ", 20)));
            Assert.Equal(new byte[] { 15, 150, 255, 4 }, Make.Bytes(T_AddDigit2Gray.AddDigit2Gray(g, "multiply", 1.5)));
            // Results round halves to even: 10 / 4 = 2.5 gives 2 and 250 / 4 = 62.5 gives 62, but
            // 3 / 4 = 0.75 gives 1.
            Assert.Equal(new byte[] { 2, 25, 62, 1 }, Make.Bytes(T_AddDigit2Gray.AddDigit2Gray(g, "DIVIDE", 4)));
            // The source image is left unchanged by all four calls.
            Assert.Equal(new byte[] { 10, 100, 250, 3 }, Make.Bytes(g));
        }

        // I33: fusing three images by their mean, and by gaussian weights that ignore values far from B.
        [Fact]
        public void MultiMerge_FusesSeveralImages()
        {
            T_Matrix_Gray[] mean = {
                Make.Gray(2, 2, 0, 30, 90, 255),
                Make.Gray(2, 2, 30, 60, 90, 0),
                Make.Gray(2, 2, 60, 0, 90, 0) };
            // The last pixel is (255 + 0 + 0) / 3 = 85.
            Assert.Equal(new byte[] { 30, 30, 90, 85 }, Make.Bytes(T_GrayMultiMean.MultiMerge(mean, "Mean")));

            T_Matrix_Gray[] gauss = {
                Make.Gray(2, 1, 100, 160),
                Make.Gray(2, 1, 100, 100),
                Make.Gray(2, 1, 255, 100) };
            // The outlying 255 in the first pixel and 160 in the second get almost no weight, so
            // both pixels come out as 100.
            Assert.Equal(new byte[] { 100, 100 }, Make.Bytes(T_GrayMultiMean.MultiMerge(gauss, "gaussian(1,100,10)")));
            // an unknown method gives nothing
            Assert.Null(T_GrayMultiMean.MultiMerge(mean, "median"));
        }

        // Gaussian weights with fractional amplitude, centre and sigma.
        [Fact]
        public void MultiMerge_GaussianWithFractions()
        {
            T_Matrix_Gray[] gauss = { Make.Gray(1, 1, 100), Make.Gray(1, 1, 104), Make.Gray(1, 1, 255) };
            // With weights exp(-(v - 100.5)^2 / (2 * 2.5^2)), 100 gets about 0.98, 104 about 0.38
            // and 255 nearly 0. The weighted mean is then about 101.1, and the amplitude 0.5
            // cancels out.
            Assert.Equal(new byte[] { 101 }, Make.Bytes(T_GrayMultiMean.MultiMerge(gauss, "gaussian(0.5,100.5,2.5)")));
        }
    }
}
