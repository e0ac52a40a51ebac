-- Stand-in EF6 provider for PostgreSQL (stubs/NpgsqlEntityStandIn): what its rewritten T-SQL needs.
-- T-SQL compares bit columns with 1 and 0: = and <> between boolean and integer, both ways round.
CREATE FUNCTION public.bool_eq_int(boolean, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1 = ($2 <> 0)';
CREATE FUNCTION public.int_eq_bool(integer, boolean) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $2 = ($1 <> 0)';
CREATE FUNCTION public.bool_ne_int(boolean, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1 <> ($2 <> 0)';
CREATE FUNCTION public.int_ne_bool(integer, boolean) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $2 <> ($1 <> 0)';
CREATE OPERATOR public.= (LEFTARG = boolean, RIGHTARG = integer, FUNCTION = public.bool_eq_int);
CREATE OPERATOR public.= (LEFTARG = integer, RIGHTARG = boolean, FUNCTION = public.int_eq_bool);
CREATE OPERATOR public.<> (LEFTARG = boolean, RIGHTARG = integer, FUNCTION = public.bool_ne_int);
CREATE OPERATOR public.<> (LEFTARG = integer, RIGHTARG = boolean, FUNCTION = public.int_ne_bool);
-- DATEPART (month, x) becomes DATEPART ('month', x).
CREATE FUNCTION public.DATEPART(text, timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT CAST(date_part($1, $2) AS integer)';
