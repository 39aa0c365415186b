-- SQL Server 替身：让项目的T-SQL在PostgreSQL上原样执行（连接使用 Search Path=dbo,public）
create schema dbo;
create function isnull(anyelement, anyelement) returns anyelement language sql immutable as 'select coalesce($1, $2)';
create operator + (leftarg = text, rightarg = text, function = textcat);
