create table if not exists PosGroup (PosGroupID integer, PosGroupName text);
create table if not exists PosParams (paramid integer, ParamName text, ParamOption text, ModifyFlag integer, Notes text);
create table if not exists PosGroupParams (posgroupid integer, paramid integer, paramvalue text);
