// Stand-in for the host tax engine: placeholder so the project has a source file.
namespace ProFileTL { }
