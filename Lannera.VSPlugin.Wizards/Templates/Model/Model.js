Ext.define('$appnamespace$', {
    extend: 'Ext.data.Model',
    fields: []
});
