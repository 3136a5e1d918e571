-- Stand-in schema of the ID-card photo database (another system's), read through DBFactory.LocalZP.
CREATE TABLE ZX_SMK_ZPXX (CENTERCODE VARCHAR2(50), ZP BLOB);
CREATE TABLE SMK_GA (CENTERCODE VARCHAR2(50), SFZH VARCHAR2(50));
