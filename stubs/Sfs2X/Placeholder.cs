namespace Sfs2X { }
