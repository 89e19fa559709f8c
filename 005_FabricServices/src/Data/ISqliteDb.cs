/*
 * Typed SQLite access by record type. Expression predicates select or delete rows, and
 * InsertOrReplace writes a whole record. Every method requires T to have a parameterless
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Fabric.Services.Data
{
	public interface ISqliteDb
	{
		int Delete<T>(Expression<Func<T, bool>> predicate) where T : new();
		T InsertOrReplace<T>(T record) where T : new();
		IEnumerable<T> Select<T>(Expression<Func<T, bool>> predicate) where T : new();
		IEnumerable<T> Select<T>() where T : new();
		T SelectOne<T>(Expression<Func<T, bool>> predicate) where T : new();
	}
}
