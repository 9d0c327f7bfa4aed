/*
 * Adds a partial matte group. The command carries a name, a size and up to three source image
 * URIs. The handler copies the chosen images into the local PartialMattes directory under new GUID
 * file names and builds a PartialMatte for each copy. It then saves the mattes as one unselected
 * group through the repository. A complete landscape and portrait pair takes priority over a
 * square image.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using HotFolderPrint.Application.Common;
using HotFolderPrint.Application.FileSystem;

namespace HotFolderPrint.Application.PartialMattes.UseCases
{
    public sealed class AddPartialMatteGroupCommand : IRequest
    {
        public string Name { get; }

        public string Size { get; }

        public Uri Landscape { get; }

        public Uri Portrait { get; }

        public Uri Square { get; }

        /// <summary>
        /// All three URIs default to null, so a caller supplies either both landscape and portrait
        /// or only square. The handler checks these combinations.
        /// </summary>
        public AddPartialMatteGroupCommand(
            string name, string size,
            Uri landscape = null, Uri portrait = null, Uri square = null)
        {
            Name = name;
            Size = size;
            Landscape = landscape;
            Portrait = portrait;
            Square = square;
        }
    }

    public sealed class AddPartialMatteGroupCommandHandler : IRequestHandler<AddPartialMatteGroupCommand>
    {
        private readonly IPartialMatteRepository _partialMattes;
        private readonly IFileSystemRepository _system;

        public AddPartialMatteGroupCommandHandler(IPartialMatteRepository partialMattes,
            IFileSystemRepository system)
        {
            _partialMattes = partialMattes;
            _system = system;
        }

        public async Task Handle(AddPartialMatteGroupCommand command, CancellationToken cancellationToken)
        {
            var partialMattes = new System.Collections.Generic.List<PartialMatte>();

            // This branch needs both landscape and portrait. If only one is given, the handler
            // falls through to the square check and ignores the lone file. For example, landscape
            // plus square yields a single square matte.
            if (command.Landscape != null && command.Portrait != null)
            {
                // Create a copy of the files as we are managing them
                var landscapeMatte = new PartialMatte(command.Name, command.Size, Common.ImageOrientation.Landscape,
                    new Uri(Path.Combine(_system.GetLocalDirectory("PartialMattes"), Guid.NewGuid().ToString())));
                var portraitMatte = new PartialMatte(command.Name, command.Size, Common.ImageOrientation.Portrait,
                    new Uri(Path.Combine(_system.GetLocalDirectory("PartialMattes"), Guid.NewGuid().ToString())));

                partialMattes.Add(landscapeMatte);
                partialMattes.Add(portraitMatte);

                // File.Copy throws if the target exists, and the fresh GUID name for each file
                // keeps the targets apart. If the second copy throws, the first copied file stays
                // on disk and no group is saved.
                File.Copy(command.Landscape.LocalPath, landscapeMatte.FilePath.LocalPath);
                File.Copy(command.Portrait.LocalPath, portraitMatte.FilePath.LocalPath);
            }
            else if (command.Square != null)
            {
                // Create a copy of the file as we are managing it
                var squareMatte = new PartialMatte(command.Name, command.Size, Common.ImageOrientation.Square,
                    new Uri(Path.Combine(_system.GetLocalDirectory("PartialMattes"), Guid.NewGuid().ToString())));

                partialMattes.Add(squareMatte);

                File.Copy(command.Square.LocalPath, squareMatte.FilePath.LocalPath);
            }
            else
            {
                // Reached when the landscape and portrait pair is incomplete and no square file is
                // given. No file is copied and nothing is stored.
                throw new Exception("('Landscape' and 'Portrait') or 'Square' file(s) are required");
            }

            // Groups always start unselected. The repository receives the group only after every
            // file copy has succeeded.
            var partialMatteGroup = new PartialMatteGroup(command.Name, command.Size, false, partialMattes);

            await _partialMattes.AddAsync(partialMatteGroup);
        }
    }
}
