// Stands in for the maker's CodeBase library (not available): MethodUtils, names of methods for messages. The callers
// reach it through the namespace PritaVia.Base.
using System;
using System.Linq.Expressions;

namespace PritaVia.Base {
	public static class MethodUtils {
		///<summary>The name of the method that the expression calls, e.g. "Save" for () => Save().</summary>
		public static string GetMethodName(Expression<Action> expression) {
			return ((MethodCallExpression)expression.Body).Method.Name;
		}
	}
}
