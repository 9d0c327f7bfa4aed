/*
 * Immutable request carrying the front and back image paths, print size, copy count, input source
 * and printer serial for a two-sided print. The constructor reduces each rotation angle to one of
 * two codes.
 */
using MediatR;

namespace HotFolderPrint.Application.Print
{
    public sealed class PrintDuplexCommand : IRequest
    {
        public string FrontImageFileLocation { get; }
        public string BackImageFileLocation { get; }
        public string PrintSize { get; }
        public int Copies { get; }
        public InputSource InputSource { get; }
        public string SerialNumber { get; }
        public int RotateFront { get; }
        public int RotateBack { get; }

        public PrintDuplexCommand(string frontImageFileLocation,
                                  string backImageFileLocation,
                                  string printSize,
                                  int copies,
                                  InputSource inputSource,
                                  string serialNumber,
                                  int rotateFront,
                                  int rotateBack)
        {
            FrontImageFileLocation = frontImageFileLocation;
            BackImageFileLocation = backImageFileLocation;
            PrintSize = printSize;
            Copies = copies;
            InputSource = inputSource;
            SerialNumber = serialNumber;
            RotateFront = GetRotateValue(rotateFront);
            RotateBack = GetRotateValue(rotateBack);
        }

        /// <summary>
        /// Counts whole half-turns. For 0 or 90, 0/180 is 0, which is even, so the result is 0. For
        /// 180 or 270 the count is 1, which is odd, so the result is 3. For 360 the count is 2,
        /// giving 0 again. A negative count such as -180/180 = -1 leaves remainder -1, so it also
        /// gives 3.
        /// </summary>
        private int GetRotateValue(int rotate)
        {
            if (rotate / 180 % 2 == 0)
            {
                return 0;
            }

            return 3;
        }
    }
}
